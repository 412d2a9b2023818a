/*
 * Represents a hearing aid known only by manufacturer, DSP platform, FFT bin count and one model
 * number, built through three static factories that each fix the manufacturer. The number is kept
 * as a plain int and is read back as a nullable enum only through the code property that matches
 * the manufacturer. MarketingModel then hands that code to the matching
 * HearingAidModelFactory.GetMarketingModel overload.
 */
using DORRAVEL.Models.Device;
using DynamicHearing.Eulear.EulearApi;

namespace DORRAVEL.Models.Device
{
    class DummyModel : IModel
    {
        /// <summary>
        /// Holds the cast value of whichever model-code enum the factory received; its meaning
        /// depends entirely on Manufacturer.
        /// </summary>
        private readonly int NumericCode;

        public static DummyModel HltModel(HearingAidPlatform platform, int binCount, HltModelCode model)
        {
            return new DummyModel(platform, Manufacturer.HLT, binCount, (int)model);
        }

        public static DummyModel DorravelModel(int binCount, DorravelModelCode model)
        {
            return new DummyModel(HearingAidPlatform.FloatingPlatform, Manufacturer.DORRAVEL, binCount, (int)model);
        }

        public static DummyModel SonovaModel(SonovaModelCode model)
        {
            // Sonova models always get the Artemis platform and a bin count of 0, whatever the
            // code.
            return new DummyModel(HearingAidPlatform.Artemis, Manufacturer.Sonova, 0, (int)model);
        }

        private DummyModel(HearingAidPlatform platform, Manufacturer manufacturer, int binCount, int numericCode)
        {
            DspPlatform = platform;
            Manufacturer = manufacturer;
            FftBinCount = binCount;
            NumericCode = numericCode;
        }

        public HearingAidPlatform DspPlatform { get; private set; }
        public Manufacturer Manufacturer { get; private set; }
        public int FftBinCount { get; private set; }

        /// <summary>
        /// Each code property returns null unless Manufacturer equals its own manufacturer. The
        /// cast does not check that the number is a defined enum member.
        /// </summary>
        public DorravelModelCode? DorravelCode
        {
            get
            {
                if (Manufacturer != Manufacturer.DORRAVEL)
                {
                    return null;
                }
                return (DorravelModelCode)NumericCode;
            }
        }
        public HltModelCode? HltCode
        {
            get
            {
                if (Manufacturer != Manufacturer.HLT)
                {
                    return null;
                }
                return (HltModelCode)NumericCode;
            }
        }
        public SonovaModelCode? SonovaCode
        {
            get
            {
                if (Manufacturer != Manufacturer.Sonova)
                {
                    return null;
                }
                return (SonovaModelCode)NumericCode;
            }
        }

        /// <summary>
        /// Checks DORRAVEL, then HLT, then Sonova; Unknown results when none of the three code
        /// properties has a value.
        /// </summary>
        public MarketingModel MarketingModel
        {
            get
            {
                if (DorravelCode != null)
                {
                    return HearingAidModelFactory.GetMarketingModel(DorravelCode.Value);
                }
                if (HltCode != null)
                {
                    return HearingAidModelFactory.GetMarketingModel(HltCode.Value);
                }
                if (SonovaCode != null)
                {
                    return HearingAidModelFactory.GetMarketingModel(SonovaCode.Value);
                }
                return MarketingModel.Unknown;
            }
        }
    }
}
