using DORRAVEL.Models.Device;
using DynamicHearing.Eulear.EulearApi;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void GetModelFromBasicInfo_IdentifiesHltDorravelAndSonovaCodes()
        {
            var selena = HearingAidModelFactory.GetModelFromBasicInfo(161, "10200001");
            Assert.Equal(Manufacturer.HLT, selena.Manufacturer);
            Assert.Equal(HearingAidPlatform.Selena, selena.DspPlatform);
            Assert.Equal(HltModelCode.LS, selena.HltCode);
            Assert.Equal(MarketingModel.LOF, selena.MarketingModel);
            Assert.Equal(32, selena.FftBinCount);

            Assert.Equal(HearingAidPlatform.Artemis, HearingAidModelFactory.GetModelFromBasicInfo(161, "10100001").DspPlatform);

            var dorravel = HearingAidModelFactory.GetModelFromBasicInfo(((int)DorravelModelCode.Opus << 16) | 3002, "x");
            Assert.Equal(Manufacturer.DORRAVEL, dorravel.Manufacturer);
            Assert.Equal(HearingAidPlatform.FloatingPlatform, dorravel.DspPlatform);
            Assert.Equal(DorravelModelCode.Opus, dorravel.DorravelCode);
            Assert.Equal(MarketingModel.Opus, dorravel.MarketingModel);

            var sonova = HearingAidModelFactory.GetModelFromBasicInfo((int)SonovaModelCode.M90_312, null);
            Assert.Equal(Manufacturer.Sonova, sonova.Manufacturer);
            Assert.Equal(SonovaModelCode.M90_312, sonova.SonovaCode);
            Assert.Equal(MarketingModel.M90_312, sonova.MarketingModel);

            Assert.Null(HearingAidModelFactory.GetModelFromBasicInfo(300, "10200001"));
        }
    }
}
