using System;
using System.Collections.Generic;
using DORRAVEL.Models.Device.Calibration;
using DORRAVEL.Models.Stock;
using Newtonsoft.Json;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class StockTests
    {
        private class AnsiResult : IAnsiTestResult
        {
            public IReadOnlyDictionary<int, double> Ospl90Curve { get; set; } = new Dictionary<int, double> { { 1000, 110.5 } };
            public IReadOnlyDictionary<int, double> ResponseCurve { get; set; } = new Dictionary<int, double> { { 1000, 30 } };
            public double? MeasuredRtg { get; set; }
            public double? this[AnsiTestMetric metric] => metric == AnsiTestMetric.FogAverage ? 35.5 : (double?)null;
        }

        private static QaModel RoundTrip(double? measuredRtg)
        {
            var calibration = new CalibrationModel(
                new Dictionary<int, double> { { 1000, 1.5 } }, new Dictionary<int, double> { { 1000, 2.5 } }, new Dictionary<int, double>(),
                new Dictionary<double, int> { { 0.5, 3 } }, new Dictionary<double, int>(), new AnsiResult { MeasuredRtg = measuredRtg }, "box-7");
            var qa = new QaModel { InitialFirmwareVersion = new Version(1, 2, 3), UpdatedFirmwareVersion = new Version(1, 3), Calibration = calibration, IsPassResult = true };
            return JsonConvert.DeserializeObject<QaModel>(JsonConvert.SerializeObject(qa));
        }

        [Fact]
        public void QaModel_KeepsMeasuredRtgWhereItHasOne()
        {
            Assert.Equal(12.5, RoundTrip(12.5).Calibration.AnsiTestResult.MeasuredRtg);
            Assert.Null(RoundTrip(null).Calibration.AnsiTestResult.MeasuredRtg);
        }
    }
}
