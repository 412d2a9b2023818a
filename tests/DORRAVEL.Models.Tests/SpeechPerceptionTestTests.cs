/*
 * Checks SpeechPerceptionTest. The byte, XML, Json and query-string formats round-trip a test,
 * also under a culture that uses a decimal comma. Parsing refuses missing, repeated or
 * out-of-range features, and equality treats a NaN rhotacisation as a value. FetchAsync takes a
 * key from plain text or from a link and reads the record through an HttpClient. Make builds one
 * fixed test in which only rhotacisation differs, and DataServiceHandler answers the HTTP requests
 * in process.
 */
using System;
using System.Globalization;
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
        /// <summary>
        /// Every mandatory feature is 0.5, with scores 10, 20 and 30 and 2 no responses; rh is left
        /// out because it is optional.
        /// </summary>
        private const string MandatoryQuery = "vo=0.5&na=0.5&af=0.5&du=0.5&pl=0.5&ma=0.5&pc=0.5&di=0.5&he=0.5&vP=0.5&le=0.5&f2=0.5&li=0.5&v=10&c=20&w=30&nr=2";

        /// <summary>
        /// Every feature gets value except rhotacisation, which has its own argument so that tests
        /// can vary it alone.
        /// </summary>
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
            /// <summary>
            /// Keeps the path of the last request so a test can check which key was asked for.
            /// </summary>
            public string RequestedPath;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                RequestedPath = request.RequestUri.AbsolutePath;
                // A key of sample arrives as /data/api/spt/sample because the base path is kept;
                // the success body is Make() serialized with Json.
                var response = RequestedPath == "/data/api/spt/sample"
                    ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(JsonConvert.SerializeObject(Make())) }
                    : new HttpResponseMessage(HttpStatusCode.NotFound);
                return Task.FromResult(response);
            }
        }

        /// <summary>
        /// The trailing slash on the base address keeps /data in the path when a relative request
        /// is resolved.
        /// </summary>
        private static HttpClient Client(DataServiceHandler handler) => new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1/data/") };

        [Fact]
        public void Formats_RoundTripATest()
        {
            var test = Make();

            // The byte form keeps the scores exactly and Voicing to four decimals, but
            // rhotacisation reads back as NaN.
            var fromBytes = SpeechPerceptionTest.FromBytes(test.ToBytes());
            Assert.Equal(0.5f, fromBytes.Voicing, 4);
            Assert.True(float.IsNaN(fromBytes.Rhotacisation));
            Assert.Equal(new[] { 10, 20, 30, 2 }, new[] { fromBytes.VowelScore, fromBytes.ConsonantScore, fromBytes.WordScore, fromBytes.NoResponses });

            var xml = test.ToXml();
            Assert.Equal(test, SpeechPerceptionTest.FromXml(xml));
            Assert.True(SpeechPerceptionTest.TryParse(xml, out var parsed));
            Assert.Equal(test, parsed);

            Assert.Equal(test, JsonConvert.DeserializeObject<SpeechPerceptionTest>(JsonConvert.SerializeObject(test)));
            // Json writes a NaN feature as the string "NaN"; swapping it for null checks that null
            // also reads back as NaN.
            var json = JsonConvert.SerializeObject(Make(rhotacisation: float.NaN)).Replace("\"NaN\"", "null");
            Assert.True(float.IsNaN(JsonConvert.DeserializeObject<SpeechPerceptionTest>(json).Rhotacisation));

            // n1 and n2 are joined into the name, aud=3 gives MonauralLeft, and nt is the
            // URL-decoded note, so the result equals Make(); a name argument takes the place of
            // n1.
            var fromQuery = SpeechPerceptionTest.FromQueryString(MandatoryQuery + "&rh=0.25&n1=Ada&n2=Okonkwo&d=2026-11-02&a=true&aud=3&nt=quiet%20room");
            Assert.Equal(test, fromQuery);
            Assert.Equal("Bo", SpeechPerceptionTest.FromQueryString(MandatoryQuery + "&n1=Ada", name: "Bo").Name);
        }

        [Fact]
        public void Formats_WriteAndReadAPointUnderADecimalCommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE, whose decimal separator is a comma, the XML and query formats still
            // write and read a point; finally restores the culture for other tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var test = Make();
                Assert.Equal(test, SpeechPerceptionTest.FromXml(test.ToXml()));
                Assert.True(SpeechPerceptionTest.TryParse(MandatoryQuery, out var parsed));
                Assert.Equal(0.5f, parsed.Voicing);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FromBytes_TakesAParityByte_AllZeroIsNull_WrongLengthThrows()
        {
            var bytes = Make().ToBytes();
            // Worked example: a test takes 30 bytes. A 31st trailing byte is ignored, 30 zero
            // bytes give null, and 29 bytes throw.
            Assert.Equal(30, bytes.Length);

            Assert.Equal(20, SpeechPerceptionTest.FromBytes(bytes.Concat(new byte[] { 0xFF }).ToArray()).ConsonantScore);
            Assert.Null(SpeechPerceptionTest.FromBytes(new byte[30]));
            Assert.Throws<ArgumentException>(() => SpeechPerceptionTest.FromBytes(bytes.Take(29).ToArray()));
        }

        [Theory]
        [InlineData("<Nasality>0.50</Nasality>", "")]
        [InlineData("<Nasality>0.50</Nasality>", "<Nasality>0.50</Nasality><Nasality>0.50</Nasality>")]
        [InlineData("<Nasality>0.50</Nasality>", "<Nasality>1.50</Nasality>")]
        public void FromXml_RefusesAMissingRepeatedOrOutOfRangeFeature(string feature, string replacement)
        {
            // Each case removes, repeats or raises to 1.50 the nasality element; FromXml throws,
            // while TryParse returns false without throwing.
            var xml = Make().ToXml();
            Assert.Contains(feature, xml);

            Assert.Throws<ArgumentException>(() => SpeechPerceptionTest.FromXml(xml.Replace(feature, replacement)));
            Assert.False(SpeechPerceptionTest.TryParse(xml.Replace(feature, replacement), out _));
        }

        [Fact]
        public void FromXml_MissingRhotacisationIsNaN()
        {
            // Rhotacisation is optional in XML, so leaving it out gives NaN rather than an error.
            var xml = Make().ToXml().Replace("<Rhotacisation>0.25</Rhotacisation>", "");

            Assert.True(float.IsNaN(SpeechPerceptionTest.FromXml(xml).Rhotacisation));
        }

        [Fact]
        public void Constructor_RefusesAValueOutside0To1()
        {
            // Values just outside 0 to 1 throw for any feature, including rhotacisation.
            Assert.Throws<ArgumentOutOfRangeException>(() => Make(value: 1.01f));
            Assert.Throws<ArgumentOutOfRangeException>(() => Make(rhotacisation: -0.01f));
        }

        [Theory]
        [InlineData("not a test")]
        [InlineData("vo=0.5&na=0.5")]
        public void TryParse_FalseForTextOfNeitherFormat(string text)
        {
            // Neither free text nor a query missing mandatory fields parses, and the out value is
            // null.
            Assert.False(SpeechPerceptionTest.TryParse(text, out var test));
            Assert.Null(test);
        }

        [Fact]
        public void IsReliableForFitting_HoldsUpTo5NoResponses()
        {
            // Five no responses is the most that still counts as reliable.
            Assert.True(Make(noResponses: 5).IsReliableForFitting);
            Assert.False(Make(noResponses: 6).IsReliableForFitting);
        }

        [Fact]
        public void Equals_MatchesNaNRhotacisationOnBothSides()
        {
            // Two NaN rhotacisation values are equal and hash alike, while NaN against 0.25, or a
            // different count of no responses, is unequal.
            Assert.Equal(Make(rhotacisation: float.NaN), Make(rhotacisation: float.NaN));
            Assert.Equal(Make(rhotacisation: float.NaN).GetHashCode(), Make(rhotacisation: float.NaN).GetHashCode());
            Assert.NotEqual(Make(rhotacisation: float.NaN), Make());
            Assert.NotEqual(Make(noResponses: 3), Make());
        }

        [Theory]
        [InlineData("sample")]
        [InlineData("https://results.example/spt/sample/")]
        [InlineData("https://app.example/open?link=https%3A%2F%2Fresults.example%2Fspt%2Fsample&from=mail")]
        public async Task FetchAsync_TakesTheKeyFromTextOrUrl(string text)
        {
            var handler = new DataServiceHandler();

            // The key sample is found in plain text, in a URL path with a trailing slash, and
            // inside a URL-encoded link parameter; each gives the same request path and record.
            var test = await SpeechPerceptionTest.FetchAsync(text, Client(handler));

            Assert.Equal("/data/api/spt/sample", handler.RequestedPath);
            Assert.Equal(Make(), test);
        }

        [Fact]
        public async Task FetchAsync_FailedStatusThrows()
        {
            // A 404 comes back as DORRAVELHttpRequestException with StatusCode 404, and building
            // that exception from a success response is refused.
            var e = await Assert.ThrowsAsync<DORRAVELHttpRequestException>(() => SpeechPerceptionTest.FetchAsync("unknown", Client(new DataServiceHandler())));
            Assert.Equal(404, e.StatusCode);

            Assert.Throws<ArgumentException>(() => new DORRAVELHttpRequestException(new HttpResponseMessage(HttpStatusCode.OK)));
        }

        [Fact]
        public void TryParse_DropsALeadingQuestionMark()
        {
            // A leading question mark is dropped before the query is parsed.
            Assert.True(SpeechPerceptionTest.TryParse("?" + MandatoryQuery, out var test));
            Assert.Equal(0.5f, test.Voicing);
            Assert.Equal(10, test.VowelScore);
        }

        [Fact]
        public void FromQueryString_MissingOptionalFeatureIsNaN_MissingMandatoryThrows()
        {
            // A missing optional rh reads as NaN, while dropping the mandatory li throws
            // ArgumentException.
            var test = SpeechPerceptionTest.FromQueryString("?" + MandatoryQuery);
            Assert.True(float.IsNaN(test.Rhotacisation));
            Assert.Equal(0.5f, test.LipRounding);
            Assert.Equal(2, test.NoResponses);

            Assert.Throws<ArgumentException>(() => SpeechPerceptionTest.FromQueryString(MandatoryQuery.Replace("li=0.5&", "")));
        }
    }
}
