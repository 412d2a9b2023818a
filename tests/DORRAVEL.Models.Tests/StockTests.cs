/*
 * Checks that stock and calibration models come back intact after a Newtonsoft.Json round trip. A
 * private fake ANSI result and the RoundTrip helper build a QaModel with fixed calibration data,
 * serialize it and read it back, so the assertions only see what the JSON carried. Other tests
 * parse hand-written JSON for firmware versions and round-trip a production verification model.
 * They also check that event records name their type after their details and keep that name when
 * nested in a transition result and a paged list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORRAVEL.Models.Device.Calibration;
using DORRAVEL.Models.Stock;
using Newtonsoft.Json;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class StockTests
    {
        /// <summary>
        /// Fake ANSI result with fixed one-point curves at 1000, so the round trip has known values
        /// to compare.
        /// </summary>
        private class AnsiResult : IAnsiTestResult
        {
            public IReadOnlyDictionary<int, double> Ospl90Curve { get; set; } = new Dictionary<int, double> { { 1000, 110.5 } };
            public IReadOnlyDictionary<int, double> ResponseCurve { get; set; } = new Dictionary<int, double> { { 1000, 30 } };
            public double? MeasuredRtg { get; set; }
            /// <summary>
            /// Answers 35.5 for FogAverage and null for every other metric, so the round trip is
            /// checked for both a set metric and a missing one.
            /// </summary>
            public double? this[AnsiTestMetric metric] => metric == AnsiTestMetric.FogAverage ? 35.5 : (double?)null;
        }

        /// <summary>
        /// Builds a calibration whose gain table maps 1000 to 2.5, whose front-input table maps 0.5
        /// to 3, and whose box identifier is "box-7". It passes measuredRtg through to the fake
        /// ANSI result, then returns a fresh QaModel read back from JSON rather than the object it
        /// built.
        /// </summary>
        private static QaModel RoundTrip(double? measuredRtg)
        {
            var calibration = new CalibrationModel(
                new Dictionary<int, double> { { 1000, 1.5 } }, new Dictionary<int, double> { { 1000, 2.5 } }, new Dictionary<int, double>(),
                new Dictionary<double, int> { { 0.5, 3 } }, new Dictionary<double, int>(), new AnsiResult { MeasuredRtg = measuredRtg }, "box-7");
            var qa = new QaModel { InitialFirmwareVersion = new Version(1, 2, 3), UpdatedFirmwareVersion = new Version(1, 3), Calibration = calibration, IsPassResult = true };
            return JsonConvert.DeserializeObject<QaModel>(JsonConvert.SerializeObject(qa));
        }

        [Fact]
        public void QaModel_RoundTripsWithCalibrationAndAnsiMetrics()
        {
            var qa = RoundTrip(12.5);

            Assert.Equal(new Version(1, 2, 3), qa.InitialFirmwareVersion);
            Assert.Equal(new Version(1, 3), qa.UpdatedFirmwareVersion);
            Assert.True(qa.IsPassResult);
            // EventType is never set when the model is built, so this expects it to come from the
            // model type itself.
            Assert.Equal("QaModel", qa.EventType);
            Assert.Equal("box-7", qa.Calibration.TestBoxIdentifier);
            Assert.Equal(2.5, qa.Calibration.GainMeasurement[1000]);
            Assert.Equal(3, qa.Calibration.FrontInputCalibration[0.5]);
            var ansi = qa.Calibration.AnsiTestResult;
            Assert.Equal(110.5, ansi.Ospl90Curve[1000]);
            Assert.Equal(30, ansi.ResponseCurve[1000]);
            Assert.Equal(35.5, ansi[AnsiTestMetric.FogAverage]);
            // A metric the fake never set must still read back as null, not as zero.
            Assert.Null(ansi[AnsiTestMetric.Ospl90Maximum]);
        }

        /// <summary>
        /// Versions may arrive as a string or as an object of parts; a Build or Revision of -1 is
        /// expected to drop that part and everything after it.
        /// </summary>
        [Theory]
        [InlineData("{\"Major\":1,\"Minor\":2,\"Build\":-1,\"Revision\":5}", "1.2")]
        [InlineData("{\"Major\":1,\"Minor\":2,\"Build\":3,\"Revision\":-1}", "1.2.3")]
        [InlineData("{\"Major\":1,\"Minor\":2,\"Build\":3,\"Revision\":4}", "1.2.3.4")]
        [InlineData("\"4.5.6\"", "4.5.6")]
        [InlineData("null", null)]
        public void QaModel_ReadsAVersionAsTextOrObject(string json, string version)
        {
            // Wraps the fragment as the only property, so every other field keeps its default.
            var qa = JsonConvert.DeserializeObject<QaModel>("{\"InitialFirmwareVersion\":" + json + "}");

            Assert.Equal(version, qa.InitialFirmwareVersion?.ToString());
        }

        [Fact]
        public void QaModel_RefusesANumberForAVersion()
        {
            // A bare number is neither of the accepted forms and must raise
            // InvalidOperationException rather than yield a version.
            Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<QaModel>("{\"InitialFirmwareVersion\":12}"));
        }

        [Fact]
        public void ProductionVerificationModel_RoundTrips()
        {
            // Uses a fractional dictionary key and a negative value to check that double keys
            // survive as JSON property names.
            var model = new ProductionVerificationModel { FirmwareVersion = new Version(2, 0, 1), FrontMicMeasurement = new Dictionary<double, double> { { 1000.5, -3.25 } }, IsPassResult = true };

            var readBack = JsonConvert.DeserializeObject<ProductionVerificationModel>(JsonConvert.SerializeObject(model));

            Assert.Equal(model.FirmwareVersion, readBack.FirmwareVersion);
            Assert.Equal(-3.25, readBack.FrontMicMeasurement[1000.5]);
            Assert.True(readBack.IsPassResult);
        }

        [Fact]
        public void EventRecord_TakesItsTypeFromTheDetailsAndRoundTrips()
        {
            var log = new EventRecord<HearingAidLogViewModel>
            {
                EventId = 3,
                CreationTime = new DateTime(2026, 11, 2),
                StaffName = "Bo",
                Details = new HearingAidLogViewModel { HearingAidID = 9, Status = "Shipped", Thumbnails = new[] { new HearingAidImageViewModel { ImageID = 1, ImageData = new byte[] { 1, 2 } } } }
            };
            var result = new TransitionResultViewModel
            {
                Logs = new[] { log },
                Specs = new HearingAidViewModel { HearingAidID = 9, Serial = "10200001", ModelNumber = 161, Person = new ContactViewModel { FullName = "Ada", Emails = new[] { "ada@example.org" } } },
                ResultMessage = "ok"
            };

            // EventType follows the Details type name.
            Assert.Equal("HearingAidLogViewModel", log.EventType);
            // An empty record has no details, so no type name is expected.
            Assert.Null(new EventRecord<QaModel>().EventType);

            var readBack = JsonConvert.DeserializeObject<TransitionResultViewModel>(JsonConvert.SerializeObject(result));
            var readLog = readBack.Logs.Single();
            Assert.Equal("HearingAidLogViewModel", readLog.EventType);
            Assert.Equal("Shipped", readLog.Details.Status);
            Assert.Equal(new byte[] { 1, 2 }, readLog.Details.Thumbnails.Single().ImageData);
            Assert.Equal("LOF", readBack.Specs.ModelTitle);
            Assert.Equal("ada@example.org", readBack.Specs.Person.Emails.Single());

            // The constructor takes the items, then 2 and 11, which the next assertion expects
            // back as Page and Total.
            var page = JsonConvert.DeserializeObject<PagedList<EventRecord<HearingAidLogViewModel>>>(JsonConvert.SerializeObject(new PagedList<EventRecord<HearingAidLogViewModel>>(new[] { log }, 2, 11)));
            Assert.Equal(new[] { 2, 11 }, new[] { page.Page, page.Total });
            Assert.Equal(3, page.ResultList.Single().EventId);
        }

        [Fact]
        public void QaModel_KeepsMeasuredRtgWhereItHasOne()
        {
            Assert.Equal(12.5, RoundTrip(12.5).Calibration.AnsiTestResult.MeasuredRtg);
            // A missing RTG must read back as null, not as a default number.
            Assert.Null(RoundTrip(null).Calibration.AnsiTestResult.MeasuredRtg);
        }
    }
}
