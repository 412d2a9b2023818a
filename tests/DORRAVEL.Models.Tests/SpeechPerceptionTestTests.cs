using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DORRAVEL.Models.Audiology;
using Newtonsoft.Json;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class SpeechPerceptionTestTests
    {
        private const string MandatoryQuery = "vo=0.5&na=0.5&af=0.5&du=0.5&pl=0.5&ma=0.5&pc=0.5&di=0.5&he=0.5&vP=0.5&le=0.5&f2=0.5&li=0.5&v=10&c=20&w=30&nr=2";

        private static SpeechPerceptionTest Make(float value = 0.5f, float rhotacisation = 0.25f, int noResponses = 2)
        {
            var features = SpeechPerceptionTest.AllFeatures.ToDictionary(f => f, f => f == SpeechPerceptionTest.Feature.Rhotacisation ? rhotacisation : value);
            return new SpeechPerceptionTest(true, "Ada Okonkwo", new DateTime(2026, 11, 2), SpeechPerceptionTest.AudioCondition.MonauralLeft, 10, 20, 30, noResponses, "quiet room", features);
        }

        /// <summary>
        /// Answers GET api/spt/sample with a record, and any other key with 404.
        /// </summary>
        private class DataServiceHandler : HttpMessageHandler
        {
            public string RequestedPath;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                RequestedPath = request.RequestUri.AbsolutePath;
                var response = RequestedPath == "/data/api/spt/sample"
                    ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(JsonConvert.SerializeObject(Make())) }
                    : new HttpResponseMessage(HttpStatusCode.NotFound);
                return Task.FromResult(response);
            }
        }

        private static HttpClient Client(DataServiceHandler handler) => new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1/data/") };

        [Theory]
        [InlineData("sample")]
        [InlineData("https://results.example/spt/sample/")]
        [InlineData("https://app.example/open?link=https%3A%2F%2Fresults.example%2Fspt%2Fsample&from=mail")]
        public async Task FetchAsync_TakesTheKeyFromTextOrUrl(string text)
        {
            var handler = new DataServiceHandler();

            var test = await SpeechPerceptionTest.FetchAsync(text, Client(handler));

            Assert.Equal("/data/api/spt/sample", handler.RequestedPath);
            Assert.Equal(Make(), test);
        }

        [Fact]
        public async Task FetchAsync_FailedStatusThrows()
        {
            var e = await Assert.ThrowsAsync<DORRAVELHttpRequestException>(() => SpeechPerceptionTest.FetchAsync("unknown", Client(new DataServiceHandler())));
            Assert.Equal(404, e.StatusCode);
        }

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
