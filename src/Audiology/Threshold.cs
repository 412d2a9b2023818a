/*
 * Immutable hearing thresholds with value equality: a plain Threshold compares level, no-response
 * flag and masked flag, and MaskedThreshold also compares the masking level. The == operators and
 * Equals(object) pass into the typed Equals methods. A masked and an unmasked threshold at the
 * same level are therefore never equal, because their IsMasked flags differ.
 */
using System;
using System.Diagnostics;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Represents an unmasked threshold
    /// </summary>
    [DebuggerDisplay("Unmasked {Level} dB")]
    public class Threshold : IEquatable<Threshold>
    {
        public int Level { get; }
        public bool IsNoResponse { get; }
        /// <summary>
        /// Only the protected constructor sets this: the public two-argument constructor fixes it
        /// to false, and MaskedThreshold fixes it to true.
        /// </summary>
        public bool IsMasked { get; }

        protected Threshold(int level, bool isNoResponse, bool isMasked)
        {
            Level = level;
            IsNoResponse = isNoResponse;
            IsMasked = isMasked;
        }

        public Threshold(int level, bool isNoResponse) : this(level, isNoResponse, false)
        {
            
        }
        

        #region IEquatable<Threshold>

        /// <summary>
        /// Virtual so that MaskedThreshold can add its masking level even when it is compared
        /// through a Threshold reference.
        /// </summary>
        public virtual bool Equals(Threshold other)
        {
            // This goes through operator ==, which checks with ReferenceEquals and so does not
            // call back into Equals.
            if (other == null)
                return false;

            return this.Level.Equals(other.Level) &&
                this.IsNoResponse.Equals(other.IsNoResponse) &&
                this.IsMasked.Equals(other.IsMasked);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing, and only
            // the compared fields are mixed in.
            unchecked
            {
                var hash = -1513139358 * -1521134295 + Level.GetHashCode();
                hash = hash * -1521134295 + IsNoResponse.GetHashCode();
                return hash * -1521134295 + IsMasked.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Threshold);
        }

        public static bool operator ==(Threshold firstThreshold, Threshold lastThreshold)
        {
            // ReferenceEquals avoids calling this operator again: two nulls are equal, and one
            // null against a value is not.
            if (ReferenceEquals(firstThreshold, null))
                return ReferenceEquals(lastThreshold, null);

            if (ReferenceEquals(lastThreshold, null))
                return false;

            // Equals is virtual, so when the left operand is a MaskedThreshold its masking level
            // is compared too.
            return firstThreshold.Equals(lastThreshold);
        }

        public static bool operator !=(Threshold firstThreshold, Threshold secondThreshold)
        {
            return !(firstThreshold == secondThreshold);
        }

        #endregion
    }

    /// <summary>
    /// Represents a masked hearing threshold.
    /// </summary>
    [DebuggerDisplay("Masked {Level} dB @ Level {MaskingLevel} db")]
    public class MaskedThreshold : Threshold, IEquatable<Threshold>
    {
        /// <summary>
        /// Null when no masking level was given, either through the two-argument constructor or
        /// when the JSON leaves it out.
        /// </summary>
        public int? MaskingLevel { get; }

        /// <summary>
        /// This Ctor is used by JSON deserialization.
        /// </summary>
        [JsonConstructor]
        private MaskedThreshold(int level, int? maskingLevel, bool isNoResponse) : base(level, isNoResponse, true)
        {
            this.MaskingLevel = maskingLevel;
        }

        public MaskedThreshold(int level, int maskingLevel, bool isNoResponse) : base(level, isNoResponse, true)
        {
            MaskingLevel = maskingLevel;
        }
        
        public MaskedThreshold(int level, bool isNoResponse) : base(level, isNoResponse, true)
        {
            MaskingLevel = null;
        }


        #region IEquatable<MaskedThreshold>

        /// <summary>
        /// Through a Threshold reference, ==, or a list search, MaskingLevel still counts.
        /// </summary>
        public override bool Equals(Threshold other) => Equals(other as MaskedThreshold);

        /// <summary>
        /// Example: (40 dB, masking 60) against (40 dB, no masking level) matches on level and
        /// flags but fails on MaskingLevel, 60 versus null.
        /// </summary>
        public bool Equals(MaskedThreshold other)
        {
            if (other == null)
                return false;

            // This calls the base comparison directly rather than virtually, so it does not loop
            // back through the override.
            if (!base.Equals(other))
                return false;

            return this.MaskingLevel.Equals(other.MaskingLevel);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 91281287 * -1521134295 + base.GetHashCode();
                // A null MaskingLevel hashes to 0, which fits null equalling null in Equals.
                return hash * -1521134295 + MaskingLevel.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            // A plain Threshold becomes null through as here and compares false, even at the same
            // level.
            return Equals(obj as MaskedThreshold);
        }

        public static bool operator ==(MaskedThreshold firstThreshold, MaskedThreshold lastThreshold)
        {
            if (ReferenceEquals(firstThreshold, null))
                return ReferenceEquals(lastThreshold, null);

            if (ReferenceEquals(lastThreshold, null))
                return false;

            return firstThreshold.Equals(lastThreshold);
        }

        public static bool operator !=(MaskedThreshold firstThreshold, MaskedThreshold secondThreshold)
        {
            return !(firstThreshold == secondThreshold);
        }

        #endregion
    }
}
