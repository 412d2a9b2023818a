namespace DORRAVEL.Models.Audiology
{
    //A transducer is an object that converts a signal in one form of energy to a signal in another. 
    //In this instance the roll of the transducer is to convert an electrical audio signal to a 
    //mechanical vibration - sound.

    //Headphones are a transducer used in the HT process. Headphones are of interest because they test the client’s 
    //air conduction hearing.

    /// <summary>
    /// Representations of the types of transducers that an HT might be delivered from.
    /// </summary>
    public enum Transducer
    {
        /// <summary>
        /// The sign of the value carries the conduction type. Negative means bone and zero or above
        /// means air, and both extension methods below rely on this.
        /// </summary>
        BoneTransducer = -1,
        UnknownAir = 0,
        AirHeadphones = 1,
        AirInsertProbes = 2
    }

    public static class TransducerExtension
    {
        /// <summary>
        /// Check if the transducer is bone conduction.
        /// </summary>
        public static bool IsBoneConduction(this Transducer transducer)
        {
            // Any new bone-conduction member must get a negative value, or it will be classed as
            // air conduction.
            return (int) transducer < 0;
        }

        /// <summary>
        /// Check if the transducer is air conduction.
        /// </summary>
        public static bool IsAirConduction(this Transducer transducer)
        {
            // UnknownAir (0) counts as air conduction here.
            return (int) transducer >= 0;
        }
    }
}
