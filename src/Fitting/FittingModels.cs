/*
 * Defines the data shapes for posting a fitting: session, hearing aid, hearing measurements,
 * per-program profile data and a set of global key/value settings. EulearKeyValueDataPoint is an
 * immutable key/value pair that GlobalDataPoints holds. Its equality compares both the key and the
 * value. The other classes are plain property bags with no behaviour of their own.
 */
using System;
using System.Collections.Generic;
using DynamicHearing.Eulear.EulearApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DORRAVEL.Models.Fitting
{
    public struct EulearKeyValueDataPoint : IEquatable<EulearKeyValueDataPoint>
    {
        public EulearKeyValueDataPoint(GlobalEulearKey eulearDataPointKey, decimal value)
        {
            EulearDataPointKey = eulearDataPointKey;
            Value = value;
        }

        /// <summary>
        /// The key goes to JSON as its enum member name rather than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public GlobalEulearKey EulearDataPointKey { get; }
        public decimal Value { get; }

        /// <summary>
        /// Allows tuple-style deconstruction of a point into its key and value.
        /// </summary>
        public void Deconstruct(out GlobalEulearKey eulearDataPointKey, out decimal eulearDataValue)
        {
            eulearDataPointKey = EulearDataPointKey;
            eulearDataValue = Value;
        }

        /// <summary>
        /// Only a boxed EulearKeyValueDataPoint with the same key and the same decimal value counts
        /// as equal. Decimal comparison treats 1.0 and 1.00 as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is EulearKeyValueDataPoint asEulearGlobalDataPoint)
            {
                return EulearDataPointKey == asEulearGlobalDataPoint.EulearDataPointKey
                       && Value == asEulearGlobalDataPoint.Value;
            }

            return false;
        }

        /// <summary>
        /// Boxes other and calls the object overload, so both paths share one rule.
        /// </summary>
        public bool Equals(EulearKeyValueDataPoint other)
        {
            return Equals(obj: other);
        }

        /// <summary>
        /// Both operators go through the same object Equals.
        /// </summary>
        public static bool operator ==(EulearKeyValueDataPoint first, EulearKeyValueDataPoint second)
        {
            return first.Equals(obj: second);
        }

        public static bool operator !=(EulearKeyValueDataPoint first, EulearKeyValueDataPoint second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Mixes the key and value hashes. Decimal hashing follows decimal equality, so 1.0 and
        /// 1.00 hash alike and equal points land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -851279560;
            hashCode = hashCode * -1521134295 + EulearDataPointKey.GetHashCode();
            hashCode = hashCode * -1521134295 + Value.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            // Prints the key name and the value in square brackets, separated by a comma.
            return $"[{EulearDataPointKey}, {Value}]";
        }
    }

    /// <summary>
    /// Holds the global settings sent with a fitting.
    /// </summary>
    public class GlobalDataPoints
    {
        public GlobalDataPoints(IEnumerable<EulearKeyValueDataPoint> globalSettings)
        {
            // A null sequence is rejected here; an empty sequence is accepted.
            GlobalSettings = globalSettings ?? throw new ArgumentNullException(nameof(globalSettings));
        }

        public IEnumerable<EulearKeyValueDataPoint> GlobalSettings { get; }
    }

    /// <summary>
    /// Schema definitions for compatibility.
    /// </summary>
    public class FittingPostModel
    {
        public Session session { get; set; }

        public HearingAid hearingAid { get; set; }

        public HearingDataset hearingData { get; set; }

        /// <summary>
        /// Each dataset carries its own program number and ear.
        /// </summary>
        public IEnumerable<ProfileDataset> profileData { get; set; }

        public GlobalDataPoints GlobalData { get; set; }
    }

    public class Session
    {
        public string AppVersion { get; set; }
        public string EepromVersion { get; set; }
        public bool? IsDIY { get; set; }
        public string OperatingSystem { get; set; }
        public string PersonFullname { get; set; }
        public int SessionID { get; set; }
        public SessionTypeID SessionType { get; set; }
    }

    public class HearingAid
    {
        public int LoggingActivations { get; set; }
        public int LoggingMinutesTotal { get; set; }
        public int ModelNumber { get; set; }
        public string Serial { get; set; }
    }

    public class HearingDataset
    {
        public IEnumerable<HearingDataPoint> HearingDataItems { get; set; }
        public Ear Ear { get; set; }
    }

    public class HearingDataPoint
    {
        public HearingDataTypeID DataType { get; set; }
        /// <summary>
        /// Nullable, so a hearing data point need not be tied to a frequency.
        /// </summary>
        public int? FrequencyHz { get; set; }
        public double ValuedB { get; set; }  // in dB, for example "40"
    }

    public class ProfileDataset
    {
        public IEnumerable<ProfileDataPoint> Items { get; set; }
        public int? LoggingMinutes { get; set; }
        public int? LoggingVolumeAvg { get; set; }
        public ProgramCode ProfileLabel { get; set; }
        public int ProfileNumber { get; set; }
        public Ear Ear { get; set; }
        public int? TubeCode { get; set; }
    }

    public class ProfileDataPoint
    {
        public string DataType { get; set; }
        public double? Frequency { get; set; }  // in Hz, can be null
        public double Value { get; set; }
    }
}
