/*
 * Turns a bare integer model number and a serial string into a basic IModel, and maps model codes
 * to and from marketing models. GetModelFromBasicInfo guesses the manufacturer from the number,
 * derives the FFT bin count and DSP platform, and passes them to the DummyModel factories; it
 * returns null when no platform results. The GetMarketingModel overloads translate codes, with the
 * int overload trying DORRAVEL, HLT and Sonova in turn. GetPossibleCodesFromMarketingModel works
 * in the reverse direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicHearing.Eulear.EulearApi;

namespace DORRAVEL.Models.Device
{
    /// <summary>
    /// For internal basic usage only!
    /// </summary>
    public static class HearingAidModelFactory
    {
        [Obsolete("Never thrown")]
        public class ModelErrorException : Exception
        {
            public ModelErrorException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// Tests run in order and the first match wins: Enhancer gives 16, below 200 or 1000 to
        /// 1999 gives 32, either Harmony value gives 128, and anything else gives 64. A DORRAVEL
        /// value is at least 65536, so it can only reach the Enhancer, Harmony or 64 results.
        /// </summary>
        private static int GuessFftBinCount(int model)
        {
            if (model == (int)HltModelCode.Enhancer)
            {
                return 16;
            }

            if (model < 200 || (model >= 1000 && model < 2000))
            {
                return 32;
            }

            if (model == (int)HltModelCode.Harmony || model == (int)MarketingModel.Harmony)
            {
                return 128;
            }

            return 64;
        }

        /// <summary>
        /// Three rules are tried in order. Any value below 65536, negatives included, is HLT, and
        /// values from 500000 to 519999 are Sonova. Otherwise the low 16 bits name the manufacturer
        /// and the rest give the model. Because the Sonova range is tested before the split, a
        /// value in it is never read as DORRAVEL, even if its low bits match.
        /// </summary>
        private static Manufacturer GuessManufacturer(int model)
        {
            if (model < (1 << 16))
            {
                return Manufacturer.HLT;
            }

            if (model < 520000 && model >= 500000)
            {
                return Manufacturer.Sonova;
            }

            // Example: (3 << 16) plus the DORRAVEL value splits back into manufacturer DORRAVEL
            // and model 3, provided the DORRAVEL value fits in 16 bits and the sum lies outside
            // the Sonova range.
            var manufacturer = (Manufacturer)(model & 0xFFFF);
            var manufacturerModel = model >> 16;

            // Only DORRAVEL with a model number of 127 or less is recognised; anything else is
            // Unknown.
            if (manufacturer == Manufacturer.DORRAVEL && manufacturerModel <= 127)
            {
                return manufacturer;
            }

            return Manufacturer.Unknown;
        }

        /// <summary>
        /// Returns a platform only for HLT and DORRAVEL. Every other manufacturer yields null, as
        /// does an HLT code of 3000 or less that is in none of the three lists;
        /// GetModelFromBasicInfo turns that null into a null model.
        /// </summary>
        private static HearingAidPlatform? GuessPlatform(int model, string serial, Manufacturer manufacturer)
        {
            switch (manufacturer)
            {
                case Manufacturer.HLT:
                    var hltModel = (HltModelCode)model;
                    if (model > 3000)
                    {
                        // Unknown model
                        return HearingAidPlatform.FloatingPlatform;
                    }

                    bool isSelena = new[]
                    {
                        HltModelCode.LS2,
                        HltModelCode.LOF2,
                        HltModelCode.Symphony,
                        HltModelCode.SIE2,
                        HltModelCode.SIE64,
                        HltModelCode.BTE64
                    }.Contains(hltModel);

                    bool isArtemis =
                        new[]
                        {
                        HltModelCode.Enhancer,
                        HltModelCode.SIE10,
                        HltModelCode.SIE10PB
                    }.Contains(hltModel);

                    bool isSelenaOrArtemis =
                        new[]
                        {
                        HltModelCode.LS,
                        HltModelCode.LOF,
                        HltModelCode.SIE312,
                        HltModelCode.SIE312PB
                    }.Contains(hltModel);

                    if (isSelena)
                    {
                        return HearingAidPlatform.Selena;
                    }

                    if (isArtemis)
                    {
                        return HearingAidPlatform.Artemis;
                    }

                    if (isSelenaOrArtemis)
                    {
                        // Regex.IsMatch is unanchored, so any run of eight digits whose third
                        // digit is 2 selects Selena. For example, "AB12234567" matches through
                        // "12234567", while "12345678" gives Artemis. A null serial makes IsMatch
                        // throw ArgumentNullException.
                        if (System.Text.RegularExpressions.Regex.IsMatch(serial, @"\d{2}2\d{5}"))
                        {
                            return HearingAidPlatform.Selena;
                        }

                        return HearingAidPlatform.Artemis;
                    }

                    break;
                case Manufacturer.DORRAVEL:
                    return HearingAidPlatform.FloatingPlatform;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns an object representing a hearing aid which only knows the basic information.
        /// There is no information about the DSP, limits or gain prescription!
        /// </summary>
        public static IModel GetModelFromBasicInfo(int model, string serial)
        {
            // Sonova is handled first and never reaches GuessPlatform, so for Sonova the serial is
            // ignored and the bin count is 0.
            var manu = GuessManufacturer(model);

            if (manu == Manufacturer.Sonova)
            {
                return DummyModel.SonovaModel((SonovaModelCode)model);
            }

            var binCount = GuessFftBinCount(model);
            var platform = GuessPlatform(model, serial, manu);

            if (platform == null)
            {
                return null;
            }

            switch (manu)
            {
                case Manufacturer.HLT:
                    return DummyModel.HltModel(platform.Value, binCount, (HltModelCode)model);
                case Manufacturer.DORRAVEL:
                    // Only the upper bits are kept: (5 << 16) plus the DORRAVEL manufacturer value
                    // becomes DorravelModelCode 5. GuessManufacturer has already limited this part
                    // to 127 or less.
                    var dorravelModel = (DorravelModelCode)(model >> 16);
                    return DummyModel.DorravelModel(binCount, dorravelModel);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The number is cast across unchanged and unchecked, so it names a MarketingModel member
        /// only when both enums use the same number.
        /// </summary>
        public static MarketingModel GetMarketingModel(SonovaModelCode sonovaModel)
        {
            return (MarketingModel)sonovaModel;
        }

        public static MarketingModel GetMarketingModel(DorravelModelCode dorravelModel)
        {
            switch (dorravelModel)
            {
                case DorravelModelCode.Opus:
                    return MarketingModel.Opus;
                case DorravelModelCode.Facett:
                    return MarketingModel.Facett;
                case DorravelModelCode.Maestro:
                    return MarketingModel.Maestro;
                case DorravelModelCode.Harmony:
                    return MarketingModel.Harmony;
                default:
                    return MarketingModel.Unknown;
            }
        }

        /// <summary>
        /// Several hardware variants share one marketing model; for example, LS, LOF, LS2 and LOF2
        /// all give LOF. Codes not listed give Unknown.
        /// </summary>
        public static MarketingModel GetMarketingModel(HltModelCode hltModel)
        {
            switch (hltModel)
            {
                case HltModelCode.Enhancer:
                    return MarketingModel.Enhancer;
                case HltModelCode.SIE10:
                case HltModelCode.SIE10PB:
                    return MarketingModel.SIE10;
                case HltModelCode.LS:
                case HltModelCode.LOF:
                case HltModelCode.LS2:
                case HltModelCode.LOF2:
                    return MarketingModel.LOF;
                case HltModelCode.SIE312:
                case HltModelCode.SIE312PB:
                case HltModelCode.SIE2:
                    return MarketingModel.SIE32;
                case HltModelCode.SIE64:
                    return MarketingModel.SIE64;
                case HltModelCode.SIE64E:
                    return MarketingModel.SIE64E;
                case HltModelCode.BTE64:
                    return MarketingModel.BTE64;
                case HltModelCode.Symphony:
                    return MarketingModel.Symphony;
                case HltModelCode.Maestro:
                case HltModelCode.MaestroOldReceiver:
                    return MarketingModel.Maestro;
                case HltModelCode.Harmony:
                    return MarketingModel.Harmony;
                default:
                    return MarketingModel.Unknown;
            }
        }

        public static MarketingModel GetMarketingModel(int model)
        {
            // The DORRAVEL manufacturer code is taken away before shifting. The result is then
            // checked against DORRAVEL first, so a code defined in more than one enum resolves to
            // DORRAVEL.
            var dorravelModel = (DorravelModelCode)((model - (int)Manufacturer.DORRAVEL) >> 16);

            // IsDefined checks the shifted number against the named members of DorravelModelCode.
            // The HLT and Sonova tests below use the unshifted number.
            if (Enum.IsDefined(typeof(DorravelModelCode), dorravelModel))
            {
                return GetMarketingModel(dorravelModel);
            }

            if (Enum.IsDefined(typeof(HltModelCode), model))
            {
                return GetMarketingModel((HltModelCode)model);
            }

            if (Enum.IsDefined(typeof(SonovaModelCode), model))
            {
                return GetMarketingModel((SonovaModelCode)model);
            }

            return MarketingModel.Unknown;
        }

        ///<returns>Enumerable of model codes that conform to a marketing model.</returns>
        public static IEnumerable<int> GetPossibleCodesFromMarketingModel(MarketingModel model)
        {
            switch (model)
            {
                case MarketingModel.SIE10:
                    yield return (int)HltModelCode.SIE10;
                    yield return (int)HltModelCode.SIE10PB;
                    break;
                case MarketingModel.LOF:
                    yield return (int)HltModelCode.LOF;
                    yield return (int)HltModelCode.LOF2;
                    yield return (int)HltModelCode.LS;
                    yield return (int)HltModelCode.LS2;
                    break;
                case MarketingModel.SIE32:
                    yield return (int)HltModelCode.SIE312;
                    yield return (int)HltModelCode.SIE312PB;
                    yield return (int)HltModelCode.SIE2;
                    break;
                // Opus, Facett and any marketing model not listed yield their own MarketingModel
                // number as the only candidate.
                case MarketingModel.Opus:
                case MarketingModel.Facett:
                    yield return (int)model;
                    break;
                // Maestro and Harmony yield both the HLT code and the marketing model's own
                // number. HltModelCode.MaestroOldReceiver, which GetMarketingModel maps to
                // Maestro, is not among them.
                case MarketingModel.Maestro:
                    yield return (int)HltModelCode.Maestro;
                    yield return (int)MarketingModel.Maestro;
                    break;
                case MarketingModel.Harmony:
                    yield return (int)HltModelCode.Harmony;
                    yield return (int)MarketingModel.Harmony;
                    break;
                default:
                    yield return (int)model;
                    break;
            }
        }
    }
}
