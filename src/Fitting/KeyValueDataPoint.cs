namespace DORRAVEL.Models.Fitting
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents a datapoint as a name and value.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerDisplay("{DataKey}:{Value}")]
    public class KeyValueDataPoint : IEquatable<KeyValueDataPoint>
    {
        /// <summary>
        /// Gets or sets name of type of data.
        /// </summary>
        [XmlAttribute("datatype")]
        public string DataKey { get; set; }

        /// <summary>
        /// Gets or sets value of datapoint.
        /// </summary>
        [XmlAttribute("value")]
        public double Value { get; set; }

        /// <summary>
        /// Returns a boolean value indicating if this instance is equals to other instance.
        /// </summary>
        /// <param name="other">Other instance.</param>
        /// <returns>True if values matches otherwise false.</returns>
        public bool Equals(KeyValueDataPoint other)
        {
            // Casting to object avoids calling the overloaded == and recursing back into this
            // method.
            if ((object)other == null)
            {
                return false;
            }

            // string.Equals takes a null key on either side; two null keys match.
            if (string.Equals(DataKey, other.DataKey))
            {
                // double.Equals treats NaN as equal to NaN, unlike ==, which keeps equality in
                // line with GetHashCode.
                return Value.Equals(other.Value);
            }

            return false;
        }

        /// <summary>
        /// Gets hashcode of the instance.
        /// </summary>
        /// <returns>Hashcode of this instance.</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply and add wrap around on overflow instead of throwing when
            // built with overflow checking on.
            unchecked
            {
                int hash = -524764074;
                // The hash is built from the same two fields that Equals compares, so equal
                // instances always give equal hashes.
                hash = (hash * -1521134295) + EqualityComparer<string>.Default.GetHashCode(DataKey);
                hash = (hash * -1521134295) + Value.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Returns a boolean value indicating whther given object is equals to current instance or not.
        /// </summary>
        /// <param name="obj">Another key value datapoint instance.</param>
        /// <returns>True if values are equals otherwise false.</returns>
        public override bool Equals(object obj)
        {
            KeyValueDataPoint dataPoint = obj as KeyValueDataPoint;
            if ((object)dataPoint == null)
            {
                return false;
            }

            return Equals(dataPoint);
        }

        /// <summary>
        /// equality testing operator.
        /// </summary>
        /// <param name="firstValue">first operand.</param>
        /// <param name="secondValue">second operand.</param>
        /// <returns>true if both are equal.</returns>
        public static bool operator ==(KeyValueDataPoint firstValue, KeyValueDataPoint secondValue)
        {
            // The object casts again stop the operator from calling itself. Two nulls count as
            // equal, while a single null does not.
            if ((object)firstValue == null)
            {
                return (object)secondValue == null;
            }

            if ((object)secondValue == null)
            {
                return false;
            }

            return firstValue.Equals(secondValue);
        }

        /// <summary>
        /// non equality testing operator.
        /// </summary>
        /// <param name="firstValue">first operand.</param>
        /// <param name="secondValue">second operand.</param>
        /// <returns>true if both are not equal.</returns>
        public static bool operator !=(KeyValueDataPoint firstValue, KeyValueDataPoint secondValue)
        {
            return !(firstValue == secondValue);
        }
    }
}
