using System.Collections.Generic;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Device.Calibration
{
    /// <summary>
    /// Represents raw measurement data conforming to the ANSI S3.22 testing protocol.
    /// </summary>
    [JsonConverter(typeof(AnsiTestResultConverter))]
    public interface IAnsiTestResult
    {
        /// <summary>
        /// Both curves are keyed by int. The indexer returns null for a metric that has no value.
        /// </summary>
        IReadOnlyDictionary <int, double> Ospl90Curve { get; }
        IReadOnlyDictionary<int, double> ResponseCurve { get; }
        double? MeasuredRtg { get; }
        double? this[AnsiTestMetric metric] { get; }
    }
}
