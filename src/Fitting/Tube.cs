/*
 * Models a hearing aid tube as a family plus a size. A fixed table says which sizes each family
 * allows. TubeExtensions holds that table, and the Tube constructors use it to reject invalid
 * pairs or to decode a single integer id. The id is the family's enum value plus the size's enum
 * value, with Earhook_old fixed at 0. Decoding tries the families in enum order and takes the
 * first one whose offset leaves an allowed size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Fitting
{
    
    public static class TubeExtensions
    {
        /// <summary>
        /// Shared read-only size sets; each family maps to one of them.
        /// </summary>
        private static readonly IReadOnlyCollection<TubeSize> OnlyZero = new[]
        {
            TubeSize.Size0
        };
        private static readonly IReadOnlyCollection<TubeSize> ZeroToTwo = new[]
        {
            TubeSize.Size0,
            TubeSize.Size1,
            TubeSize.Size2
        };
        private static readonly IReadOnlyCollection<TubeSize> ZeroToThree = new[]
        {
            TubeSize.Size0,
            TubeSize.Size1,
            TubeSize.Size2,
            TubeSize.Size3
        };
        private static readonly IReadOnlyCollection<TubeSize> ZeroToFour = new[]
        {
            TubeSize.Size0,
            TubeSize.Size1,
            TubeSize.Size2,
            TubeSize.Size3,
            TubeSize.Size4
        };
        private static readonly IReadOnlyCollection<TubeSize> TwoToThree = new[]
        {
            TubeSize.Size2,
            TubeSize.Size3
        };
        /// <summary>
        /// Fallback set: for a family with no case of its own, only TubeSize.Unknown passes
        /// validation.
        /// </summary>
        private static readonly IReadOnlyCollection<TubeSize> Dunno = new[]
        {
            TubeSize.Unknown,
        };

        public static bool IsTubeSizeValid(this TubeFamily family, TubeSize size)
        {
            return family.AvailableSizes().Contains(size);
        }


        /// <summary>
        /// Any family outside the listed cases, including Unknown, gets only the Unknown size.
        /// </summary>
        public static IReadOnlyCollection<TubeSize> AvailableSizes(this TubeFamily family)
        {
            switch (family)
            {
                case TubeFamily.M:
                case TubeFamily.FP:
                    return ZeroToTwo;
                case TubeFamily.B:
                case TubeFamily.P:
                    return ZeroToThree;
                case TubeFamily.HF:
                    return ZeroToFour;
                case TubeFamily.N:
                    return TwoToThree;
                case TubeFamily.Earhook:
                case TubeFamily.Earhook_old:
                    return OnlyZero;
                default:
                    return Dunno;
            }
        }
    }

    public struct Tube : IEquatable<Tube>
    {
        private readonly TubeFamily family;
        private TubeSize size;

        public readonly TubeFamily Family => family;
        /// <summary>
        /// Reports Unknown whenever the family is Unknown, whatever the stored size field holds.
        /// </summary>
        public TubeSize Size => Family == TubeFamily.Unknown ? TubeSize.Unknown : size;

        /// <summary>
        /// Adds the underlying values of family and size. Earhook_old always gives 0 whatever its
        /// size, which matches the zero case in the Tube(int) constructor.
        /// </summary>
        public int TubeId => Family == TubeFamily.Earhook_old ? 0 : (int)Family + (int)Size;

        /// <summary>
        /// Families B, M and FP print the size number before the family name, and P, HF and N print
        /// it after. Every other family prints its name alone.
        /// </summary>
        public override string ToString()
        {
            //easiest if we determine the # at the front end or back, can't do both
            switch (Family)
            {
                case TubeFamily.B:
                case TubeFamily.M:
                case TubeFamily.FP:
                    return $"{(int)Size}{Family.ToString()}";
                case TubeFamily.P:
                case TubeFamily.HF:
                case TubeFamily.N:
                    return $"{Family.ToString()}{(int)Size}";
                default:
                    return $"{Family.ToString()}";
            };
        }

        public static bool operator ==(Tube left, Tube right) => left.Equals(right);

        public static bool operator !=(Tube left, Tube right) => !left.Equals(right);

        public bool Equals(Tube other) => Family == other.Family && Size == other.Size;

        public override bool Equals(object obj)
        {
            return obj is Tube other && Equals(other);
        }

        /// <summary>
        /// Tubes that are equal by family and size also share a TubeId, so the hash agrees with
        /// Equals.
        /// </summary>
        public override int GetHashCode() => TubeId;

        /// <summary>
        /// Used for JSON deserialization. It throws NotSupportedException when the family's table
        /// does not allow the size; for example, Size4 on family M fails because M's set stops at
        /// Size2.
        /// </summary>
        [JsonConstructor]
        public Tube(TubeFamily family, TubeSize size)
        {
            this.family = family;
            if (!family.IsTubeSizeValid(size))
            {
                throw new NotSupportedException($"{family} does not support Tube Size: {size}");
            }

            this.size = size;
        }

        public Tube(int tubeID)
        {
            // Negative ids throw; zero is accepted and handled just below.
            if (tubeID < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(tubeID), "Tube identifier must be greater than zero");
            }

            if (tubeID == 0)
            {
                // The only tube that SPC-0B controls is the dedicated Earhook, SPC-01.
                // We change it back to SPC-0B, which has the same ID value.
                family = TubeFamily.Earhook_old;
                size = TubeSize.Size0;
            }
            else
            {
                family = TubeFamily.Unknown;
                size = TubeSize.Unknown;

                // Enum.GetValues returns families sorted by underlying value. For each family,
                // tubeID minus the family value must be a defined TubeSize that the family allows,
                // and the first match wins. If nothing matches, both fields stay Unknown.
                foreach (TubeFamily tubeFamily in Enum.GetValues(typeof(TubeFamily)))
                {
                    int subIndex = tubeID - (int)tubeFamily;

                    if (Enum.IsDefined(typeof(TubeSize), subIndex) &&
                        tubeFamily.IsTubeSizeValid((TubeSize)subIndex))
                    {
                        (family, size) = (tubeFamily, (TubeSize)subIndex);
                        break;
                    }
                }
            }
        }
    }
}
