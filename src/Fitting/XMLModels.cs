/*
 * Defines XML-serializable fitting data. AdroParameters holds lists of frequency/value points,
 * AudioDataPoint is a point tagged with a hearing data type, and HearingAidData holds the serial,
 * model number, per-program profiles and global key/value parameters. Both point types use value
 * equality with null-aware operators. HearingAidData works out a MarketingModel from its raw model
 * number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using DynamicHearing.Eulear.Utilities;
using Newtonsoft.Json;
using DORRAVEL.Models.Device;

namespace DORRAVEL.Models.Fitting
{
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AdroParameters
    {
        /// <summary>
        /// Every list starts empty, so a new instance never exposes a null list. Neither does XML
        /// that leaves out one of these elements.
        /// </summary>
        public AdroParameters()
        {
            MaximumOutputLimits = Enumerable.Empty<FrequencyValuePoint>().ToList();
            ComfortTargets = Enumerable.Empty<FrequencyValuePoint>().ToList();
            AudibilityTargets = Enumerable.Empty<FrequencyValuePoint>().ToList();
            MaximumGains = Enumerable.Empty<FrequencyValuePoint>().ToList();
            MinimumGains = Enumerable.Empty<FrequencyValuePoint>().ToList();
        }

        /// <summary>
        /// Written as a MaximumOutputLimits element that wraps one param element per point; the
        /// other four lists follow the same pattern under their own names.
        /// </summary>
        [XmlArrayItem("param", IsNullable = false)]
        [XmlArray("MaximumOutputLimits")]
        public List<FrequencyValuePoint> MaximumOutputLimits { get; set; }

        [XmlArrayItem("param", IsNullable = false)]
        [XmlArray("ComfortTargets")]
        public List<FrequencyValuePoint> ComfortTargets { get; set; }

        [XmlArrayItem("param", IsNullable = false)]
        [XmlArray("AudibilityTargets")]
        public List<FrequencyValuePoint> AudibilityTargets { get; set; }

        [XmlArrayItem("param", IsNullable = false)]
        [XmlArray("MaximumGains")]
        public List<FrequencyValuePoint> MaximumGains { get; set; }

        [XmlArrayItem("param", IsNullable = false)]
        [XmlArray("MinimumGains")]
        public List<FrequencyValuePoint> MinimumGains { get; set; }
    }

    [Serializable]
    [DebuggerDisplay("{DataType} {FrequencyHz}:{Value}")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class AudioDataPoint : IEquatable<AudioDataPoint>
    {
        /// <summary>
        /// Stored as an XML attribute, and written to JSON as the enum name.
        /// </summary>
        [XmlAttribute("hearingDataType")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public HearingDataTypeID DataType { get; set; }

        [XmlAttribute("frequencyHz")]
        public int FrequencyHz { get; set; }

        [XmlAttribute("value")]
        public double Value { get; set; }

        /// <summary>
        /// Compares all three fields. Value uses double.Equals, so two NaN values count as equal,
        /// and so do 0.0 and -0.0.
        /// </summary>
        public bool Equals(AudioDataPoint other)
        {
            if (other is null)
            {
                return false;
            }

            return DataType == other.DataType && FrequencyHz.Equals(other.FrequencyHz) && Value.Equals(other.Value);
        }

        /// <summary>
        /// Mixes the same three fields that Equals compares, so equal points hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 712835650;
            hashCode = hashCode * -1521134295 + DataType.GetHashCode();
            hashCode = hashCode * -1521134295 + FrequencyHz.GetHashCode();
            hashCode = hashCode * -1521134295 + Value.GetHashCode();
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is AudioDataPoint asDataPoint))
                return false;
            return Equals(asDataPoint);
        }

        /// <summary>
        /// Null-aware: two nulls are equal, a single null is not, and only two non-null points
        /// reach Equals.
        /// </summary>
        public static bool operator ==(AudioDataPoint firstValue, AudioDataPoint secondValue)
        {
            if (firstValue is null)
            {
                return secondValue is null;
            }

            if (secondValue is null)
            {
                return false;
            }

            return firstValue.Equals(secondValue);
        }

        public static bool operator !=(AudioDataPoint firstValue, AudioDataPoint secondValue)
        {
            return !(firstValue == secondValue);
        }
    }

    /// <summary>
    /// Follows the same equality pattern as AudioDataPoint, but with no data type and a decimal
    /// value.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("{FrequencyHz}:{Value}")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class FrequencyValuePoint : IEquatable<FrequencyValuePoint>
    {
        [XmlAttribute("frequencyHz")]
        public int FrequencyHz { get; set; }

        [XmlAttribute("value")]
        public decimal Value { get; set; }

        /// <summary>
        /// Passes the frequency first and the value second to Point2D.
        /// </summary>
        public Point2D As2DPoint()
        {
            return new Point2D(FrequencyHz, Value);
        }

        public override int GetHashCode()
        {
            int hashCode = 407984261;
            hashCode = hashCode * -1521134295 + FrequencyHz.GetHashCode();
            hashCode = hashCode * -1521134295 + Value.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Decimal equality ignores trailing zeros, so values of 40.0 and 40 at the same frequency
        /// match.
        /// </summary>
        public bool Equals(FrequencyValuePoint other)
        {
            if (other is null)
            {
                return false;
            }

            return FrequencyHz.Equals(other.FrequencyHz) && Value.Equals(other.Value);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FrequencyValuePoint asDataPoint))
            {
                return false;
            }
            return Equals(asDataPoint);
        }

        public static bool operator ==(FrequencyValuePoint firstValue, FrequencyValuePoint secondValue)
        {
            if (firstValue is null)
            {
                return secondValue is null;
            }
            if (secondValue is null)
            {
                return false;
            }
            return firstValue.Equals(secondValue);
        }

        public static bool operator !=(FrequencyValuePoint firstValue, FrequencyValuePoint secondValue)
        {
            return !(firstValue == secondValue);
        }
    }



    [Serializable]
    [DebuggerDisplay("{MarketingModel}:{SerialNum}")]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class HearingAidData
    {
        /// <summary>
        /// Both lists start empty, so data with no profiles or no global parameters still gives
        /// empty lists rather than null.
        /// </summary>
        public HearingAidData()
        {
            GlobalData = Enumerable.Empty<KeyValueDataPoint>().ToList();
            Programs = Enumerable.Empty<HearingAidProfile>().ToList();
        }

        /// <summary>
        /// Each program is a repeated profile element placed directly under the hearing aid
        /// element, with no wrapper element.
        /// </summary>
        [XmlElement("profile")]
        public List<HearingAidProfile> Programs { get; set; }

        [XmlArrayItem("param", IsNullable = false)]
        [XmlArray("globalData")]
        public List<KeyValueDataPoint> GlobalData { get; set; }

        [XmlAttribute("serialNum")]
        public string SerialNum { get; set; }

        [XmlAttribute("modelNum")]
        public int ModelNum { get; set; }

        /// <summary>
        /// Left out of JSON and computed on each read. A ModelNum that is not a defined
        /// MarketingModel value returns Unknown instead of an undefined enum value.
        /// </summary>
        [JsonIgnore]
        public MarketingModel MarketingModel
        {
            get
            {
                if (Enum.IsDefined(typeof(MarketingModel), ModelNum))
                {
                    return (MarketingModel)ModelNum;
                }
                else
                {
                    return MarketingModel.Unknown;
                }
            }
        }
    }
}
