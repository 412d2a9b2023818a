/*
 * Event payload for a production check: firmware version, maps of double keys to double values for
 * front mic, rear mic and telecoil, the client user agent and a pass flag.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Stock
{
    public class ProductionVerificationModel: EventDetails
    {
	    /// <summary>
	    /// Uses Newtonsoft's VersionConverter, which reads and writes the version as a string.
	    /// </summary>
	    [JsonConverter(typeof(Newtonsoft.Json.Converters.VersionConverter))]
        public Version FirmwareVersion { get; set; }

        public IReadOnlyDictionary<double, double> FrontMicMeasurement { get; set; }

        public IReadOnlyDictionary<double, double> RearMicMeasurement { get; set; }

        public IReadOnlyDictionary<double, double> TelecoilMeasurement { get; set; }

        public string UserAgent { get; set; }

        public bool IsPassResult { get; set; }
    }
}
