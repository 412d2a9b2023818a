using System;
using DORRAVEL.Models.Audiology;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class SpeechPerceptionTestTests
    {
        private const string MandatoryQuery = "vo=0.5&na=0.5&af=0.5&du=0.5&pl=0.5&ma=0.5&pc=0.5&di=0.5&he=0.5&vP=0.5&le=0.5&f2=0.5&li=0.5&v=10&c=20&w=30&nr=2";

        [Fact]
        public void TryParse_DropsALeadingQuestionMark()
        {
            Assert.True(SpeechPerceptionTest.TryParse("?" + MandatoryQuery, out var test));
            Assert.Equal(0.5f, test.Voicing);
            Assert.Equal(10, test.VowelScore);
        }

        [Fact]
        public void FromQueryString_MissingOptionalFeatureIsNaN_MissingMandatoryThrows()
        {
            var test = SpeechPerceptionTest.FromQueryString("?" + MandatoryQuery);
            Assert.True(float.IsNaN(test.Rhotacisation));
            Assert.Equal(0.5f, test.LipRounding);
            Assert.Equal(2, test.NoResponses);

            Assert.Throws<ArgumentException>(() => SpeechPerceptionTest.FromQueryString(MandatoryQuery.Replace("li=0.5&", "")));
        }
    }
}
