using DORRAVEL.Models.Fitting;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class FittingTests
    {
        [Fact]
        public void AudioDataPoint_DataTypeTakesPartInEquality()
        {
            var htl = new AudioDataPoint { DataType = HearingDataTypeID.HTL, FrequencyHz = 1000, Value = 40 };
            var icl = new AudioDataPoint { DataType = HearingDataTypeID.ICL, FrequencyHz = 1000, Value = 40 };

            Assert.NotEqual(htl, icl);
            Assert.True(htl != icl);
        }
    }
}
