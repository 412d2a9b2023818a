/*
 * Event payload for a quality check: firmware versions before and after update, calibration data,
 * the client user agent and a pass flag. Both versions go through a private converter. It reads
 * either a version string or an object with Major, Minor, Build and Revision fields, and it always
 * writes a string.
 */
using System;
using Newtonsoft.Json;
using DORRAVEL.Models.Device.Calibration;
using Newtonsoft.Json.Linq;

namespace DORRAVEL.Models.Stock
{
    public class QaModel: EventDetails
    {
        /// <summary>
        /// VersionConverter here names the nested private class, which name lookup finds before the
        /// Newtonsoft type of the same name.
        /// </summary>
        [JsonConverter(typeof(VersionConverter))]
        public Version InitialFirmwareVersion { get; set; }

        [JsonConverter(typeof(VersionConverter))]
        public Version UpdatedFirmwareVersion { get; set; }

        public CalibrationModel Calibration { get; set; }

        public string UserAgent { get; set; }

        public bool IsPassResult { get; set; }

        private class VersionConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Version);
            }
            
            /// <summary>
            /// Null and negative numbers both become null; System.Version reports a missing
            /// component as -1.
            /// </summary>
            static int? AsNatural(int? integer) => (integer >= 0) ? integer : (int?)null;

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // In case we somehow send strings from a new format (i.e. from remote versions) 
                // support them here. Not totally being relied on however
                if (reader.TokenType == JsonToken.String)
                {
                    // Version.Parse throws if the string is not a valid version.
                    return System.Version.Parse(reader.Value.ToString());
                }

                if (reader.TokenType == JsonToken.StartObject)
                {
                    var obj = JObject.Load(reader);

                    int majorPart = (int)obj["Major"];
                    int minorPart = (int)obj["Minor"];
                    // A missing or negative Build or Revision is treated as absent. For example,
                    // Major 1, Minor 2, Build 3 and Revision -1 read as 1.2.3.
                    int? buildPart = AsNatural(obj["Build"]?.Value<int>());
                    int? revisionPart = AsNatural(obj["Revision"]?.Value<int>());

                    // Revision is used only together with Build, because Version has no
                    // constructor that takes a revision without a build.
                    if (revisionPart != null && buildPart != null)
                    {
                        return new System.Version(majorPart, minorPart, buildPart.Value, revisionPart.Value);
                    }

                    if (buildPart != null)
                    {
                        return new System.Version(majorPart, minorPart, buildPart.Value);
                    }
                    return new System.Version(majorPart, minorPart);
                }

                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }

                // Any other token type, such as a bare number, is rejected.
                throw new InvalidOperationException("The version property could not be read");
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes the version's ToString text inside quotes as a raw JSON string.
                writer.WriteRawValue($"\"{value}\"");
            }
        }
    }
    
}
