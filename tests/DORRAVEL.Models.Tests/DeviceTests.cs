/*
 * Checks how HearingAidModelFactory turns a model number and serial into a manufacturer, DSP
 * platform, model code, marketing model and FFT bin count. It also checks how codes map to
 * marketing models and back, and how HearingAidViewModel resolves its model again when either
 * input changes. Plain numbers are read as HLT or Sonova codes. Packed builds a code tagged with a
 * manufacturer for the DORRAVEL cases and the cases of other makers.
 */
using System.Linq;
using DORRAVEL.Models.Device;
using DORRAVEL.Models.Stock;
using DynamicHearing.Eulear.EulearApi;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// The same model number, 161, resolves to Selena with the first serial and to Artemis with
        /// the second, so only the serial picks the platform.
        /// </summary>
        private const string SelenaSerial = "10200001";
        private const string ArtemisSerial = "10100001";

        /// <summary>
        /// The model goes into the bits above bit 16 and the manufacturer value into the low bits,
        /// so model 1 becomes 65536 plus the manufacturer value.
        /// </summary>
        private static int Packed(int model, Manufacturer manufacturer) => (model << 16) | (int)manufacturer;

        [Fact]
        public void GetModelFromBasicInfo_IdentifiesHltDorravelAndSonovaCodes()
        {
            var selena = HearingAidModelFactory.GetModelFromBasicInfo(161, SelenaSerial);
            Assert.Equal(Manufacturer.HLT, selena.Manufacturer);
            Assert.Equal(HearingAidPlatform.Selena, selena.DspPlatform);
            Assert.Equal(HltModelCode.LS, selena.HltCode);
            Assert.Null(selena.DorravelCode);
            Assert.Equal(MarketingModel.LOF, selena.MarketingModel);
            Assert.Equal(32, selena.FftBinCount);

            Assert.Equal(HearingAidPlatform.Artemis, HearingAidModelFactory.GetModelFromBasicInfo(161, ArtemisSerial).DspPlatform);

            // A packed DORRAVEL code resolves even with the serial "x", and its platform is the
            // floating one.
            var dorravel = HearingAidModelFactory.GetModelFromBasicInfo(Packed((int)DorravelModelCode.Opus, Manufacturer.DORRAVEL), "x");
            Assert.Equal(Manufacturer.DORRAVEL, dorravel.Manufacturer);
            Assert.Equal(HearingAidPlatform.FloatingPlatform, dorravel.DspPlatform);
            Assert.Equal(DorravelModelCode.Opus, dorravel.DorravelCode);
            Assert.Equal(MarketingModel.Opus, dorravel.MarketingModel);

            // A plain Sonova code resolves with a null serial, and its FFT bin count is reported
            // as 0.
            var sonova = HearingAidModelFactory.GetModelFromBasicInfo((int)SonovaModelCode.M90_312, null);
            Assert.Equal(Manufacturer.Sonova, sonova.Manufacturer);
            Assert.Equal(SonovaModelCode.M90_312, sonova.SonovaCode);
            Assert.Equal(MarketingModel.M90_312, sonova.MarketingModel);
            Assert.Equal(0, sonova.FftBinCount);

            // 300 matches no known code, so the factory returns null rather than throwing.
            Assert.Null(HearingAidModelFactory.GetModelFromBasicInfo(300, SelenaSerial));
        }

        [Theory]
        [InlineData(152, 16)]
        [InlineData(156, 32)]
        [InlineData(1612, 32)]
        [InlineData(500, 64)]
        [InlineData(4560, 128)]
        [InlineData(396218, 128)]
        public void GetModelFromBasicInfo_GuessesTheBinCount(int code, int bins)
        {
            // With the Selena serial, the bin count follows the code: for example, 152 gives 16,
            // 500 gives 64 and 4560 gives 128.
            Assert.Equal(bins, HearingAidModelFactory.GetModelFromBasicInfo(code, SelenaSerial).FftBinCount);
        }

        [Fact]
        public void GetModelFromBasicInfo_SerialRuleMatchesAnywhereInTheSerial()
        {
            // The serial rule finds the platform marker anywhere in the serial, so an added prefix
            // still gives Selena.
            Assert.Equal(HearingAidPlatform.Selena, HearingAidModelFactory.GetModelFromBasicInfo((int)HltModelCode.SIE312, "SN" + SelenaSerial).DspPlatform);
            Assert.Equal(HearingAidPlatform.Artemis, HearingAidModelFactory.GetModelFromBasicInfo((int)HltModelCode.LOF, ArtemisSerial).DspPlatform);
        }

        [Fact]
        public void GetModelFromBasicInfo_HltCodeAbove3000IsFloating()
        {
            var model = HearingAidModelFactory.GetModelFromBasicInfo((int)HltModelCode.SIE64E, null);
            Assert.Equal(Manufacturer.HLT, model.Manufacturer);
            Assert.Equal(HearingAidPlatform.FloatingPlatform, model.DspPlatform);
            Assert.Equal(MarketingModel.SIE64E, model.MarketingModel);
        }

        [Theory]
        [InlineData(3, Manufacturer.Sonova)]
        [InlineData(128, Manufacturer.DORRAVEL)]
        public void GetModelFromBasicInfo_PackedCodeOfAnotherMakerOrAbove127IsNull(int model, Manufacturer manufacturer)
        {
            // A packed code with model 3 for Sonova, or with DORRAVEL model 128, resolves to null.
            Assert.Null(HearingAidModelFactory.GetModelFromBasicInfo(Packed(model, manufacturer), SelenaSerial));
        }

        [Fact]
        public void HearingAidViewModel_ReResolvesAfterSerialOrModelNumberChange()
        {
            // A new view model has no model, and its title is Unknown until the inputs resolve.
            var view = new HearingAidViewModel();
            Assert.Null(view.Model);
            Assert.Equal("Unknown", view.ModelTitle);

            view.ModelNumber = 161;
            view.Serial = ArtemisSerial;
            Assert.Equal(HearingAidPlatform.Artemis, view.Model.DspPlatform);

            // Changing only the serial changes the platform, and changing only the model number
            // changes the code and the title.
            view.Serial = SelenaSerial;
            Assert.Equal(HearingAidPlatform.Selena, view.Model.DspPlatform);

            view.ModelNumber = 152;
            Assert.Equal(HltModelCode.Enhancer, view.Model.HltCode);
            Assert.Equal("Enhancer", view.ModelTitle);
        }

        [Theory]
        [InlineData(199610, MarketingModel.Opus)]
        [InlineData(9236, MarketingModel.Maestro)]
        [InlineData(515020, MarketingModel.Shift)]
        [InlineData(12345, MarketingModel.Unknown)]
        public void GetMarketingModel_TriesDorravelThenHltThenSonova(int code, MarketingModel expected)
        {
            // Each code maps to its marketing model, and a code matched by none gives Unknown.
            Assert.Equal(expected, HearingAidModelFactory.GetMarketingModel(code));
        }

        [Fact]
        public void GetMarketingModel_OfTheThreeCodeEnums()
        {
            Assert.Equal(MarketingModel.Harmony, HearingAidModelFactory.GetMarketingModel(DorravelModelCode.Harmony));
            Assert.Equal(MarketingModel.SIE10, HearingAidModelFactory.GetMarketingModel(HltModelCode.SIE10PB));
            // An HLT code with no marketing model maps to Unknown.
            Assert.Equal(MarketingModel.Unknown, HearingAidModelFactory.GetMarketingModel(HltModelCode.HltWireless96));
            Assert.Equal(MarketingModel.M30_R, HearingAidModelFactory.GetMarketingModel(SonovaModelCode.M30_R));
        }

        [Theory]
        [InlineData(MarketingModel.LOF, new[] { 162, 1622, 161, 1612 })]
        [InlineData(MarketingModel.SIE32, new[] { 167, 168, 1672 })]
        [InlineData(MarketingModel.Facett, new[] { 265146 })]
        [InlineData(MarketingModel.Maestro, new[] { 9239, 330682 })]
        [InlineData(MarketingModel.Harmony, new[] { 4560, 396218 })]
        [InlineData(MarketingModel.M50_13T, new[] { 500517 })]
        public void GetPossibleCodesFromMarketingModel_GivesCodesThatMapBack(MarketingModel model, int[] codes)
        {
            // The codes come back in the exact order checked here, and each one maps back to the
            // same marketing model.
            var possible = HearingAidModelFactory.GetPossibleCodesFromMarketingModel(model).ToArray();

            Assert.Equal(codes, possible);
            Assert.All(possible, code => Assert.Equal(model, HearingAidModelFactory.GetMarketingModel(code)));
        }
    }
}
