/*
 * Converts any IAnsiTestResult to a JSON object with Ospl90Curve, ResponseCurve, an optional
 * MeasuredRtg and a __metrics object keyed by metric name, and reads that shape back into a
 * private concrete class. Writing probes each AnsiTestMetric through the indexer and keeps only
 * those with values; reading restores them as a dictionary whose lookups give null for absent
 * metrics.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DORRAVEL.Models.Device.Calibration
{
    internal class AnsiTestResultConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches the interface itself and every type implementing it, so concrete result
            // classes use this converter too.
            return typeof(IAnsiTestResult).GetTypeInfo().IsAssignableFrom(objectType.GetTypeInfo());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jo = JObject.Load(reader);
            // MeasuredRtg may be missing or an explicit JSON null; both become a null double?.
            var measuredRtg = jo["MeasuredRtg"];
            return new AnsiTestSurrogate
            {
                Ospl90Curve = jo["Ospl90Curve"].ToObject<IReadOnlyDictionary<int, double>>(),
                ResponseCurve = jo["ResponseCurve"].ToObject<IReadOnlyDictionary<int, double>>(),
                MeasuredRtg = measuredRtg != null && measuredRtg.Type != JTokenType.Null
                    ? measuredRtg.Value<double>()
                    : default(double?),
                __metrics = jo[MetricsPropertyKey].ToObject<IReadOnlyDictionary<AnsiTestMetric, double>>()
            };
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var testResult = value as IAnsiTestResult;
            var parent = new JObject
            {
                { nameof(IAnsiTestResult.Ospl90Curve), JObject.FromObject(testResult.Ospl90Curve) },
                { nameof(IAnsiTestResult.ResponseCurve), JObject.FromObject(testResult.ResponseCurve) }
            };
            // Left out rather than written as null when absent; ReadJson treats both cases alike.
            if (testResult.MeasuredRtg.HasValue)
                parent.Add(nameof(IAnsiTestResult.MeasuredRtg), new JValue(testResult.MeasuredRtg.Value));
            var metrics = new JObject();
            // Every enum value is probed, and metrics whose indexer returns null are skipped.
            foreach (AnsiTestMetric metric in Enum.GetValues(typeof(AnsiTestMetric)))
            {
                var metricValue = testResult[metric];
                if (metricValue.HasValue)
                    metrics.Add(metric.ToString(), new JValue(metricValue.Value));
            }
            // Written even when empty, because ReadJson reads __metrics without checking that it
            // is present.
            parent.Add(MetricsPropertyKey, metrics);
            parent.WriteTo(writer);
        }

        private const string MetricsPropertyKey = "__metrics";

        /// <summary>
        /// IAnsiTestResult returned by ReadJson; its properties and __metrics field are filled
        /// there from the parsed JSON.
        /// </summary>
        private class AnsiTestSurrogate : IAnsiTestResult
        {
            [JsonProperty]
            // These are populated via deserialization, so the warning about
            // fields never being assigned a value is wrong.
#pragma warning disable 649
            // ReSharper disable once InconsistentNaming
            internal IReadOnlyDictionary<AnsiTestMetric, double> __metrics;
#pragma warning restore 649

            public IReadOnlyDictionary<int, Double> Ospl90Curve { get; set; }

            public IReadOnlyDictionary<int, Double> ResponseCurve { get; set; }

            public double? MeasuredRtg { get; set; }

            /// <summary>
            /// A metric missing from the dictionary gives null, mirroring how WriteJson drops
            /// metrics without values.
            /// </summary>
            public double? this[AnsiTestMetric key] =>
                __metrics.TryGetValue(key, out var val) ? val : default(double?);
        }
    }
}
