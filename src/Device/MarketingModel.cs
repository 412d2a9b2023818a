using System;

namespace DORRAVEL.Models.Device
{
    /// <summary>
    /// These are the hearable codes.  This implementation is borrowed from the
    /// AdaptaPro 10 Hlt Model Code/DORRAVEL Model code approach.  This approach is
    /// modified to align with the corresponding Eclipse codes.
    /// </summary>
    public enum MarketingModel
    {
        /// <summary>
        /// The model code could not be resolved.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Several values equal HltModelCode or FullModelCode values of the same name, such as 152
        /// for Enhancer and 330682 for Maestro. Harmony differs: 396218 here against 4560 in
        /// HltModelCode.
        /// </summary>
        Enhancer = 152,
        SIE10 = 156,
        LOF = 162,
        SIE32 = 167,
        SIE64 = 500,
        BTE64 = 510,
        SIE64E = 3260,
        Opus = 199610,
        Facett = 265146,
        
        Symphony = 1628,

        [Obsolete("The HLT firmware will not be marketed. " +
                  "MarketingModel.Maestro refers to the DORRAVEL model code.")]
        HltMaestro = 9239,
        Maestro = 330682,
        Harmony = 396218,
        /// <summary>
        /// This block mirrors SonovaModelCode value for value.
        /// </summary>
        M90_312 = 500494,
        M70_312 = 500493,
        M50_312 = 500492,
        M30_312 = 500491,

        M90_312T = 500498,
        M70_312T = 500497,
        M50_312T = 500496,
        M30_312T = 500495,

        M90_13T = 500519,
        M70_13T = 500518,
        M50_13T = 500517,
        M30_13T = 500516,

        M90_RT = 500490,
        M70_RT = 500489,
        M50_RT = 500488,
        M30_RT = 500487,

        M90_R = 500486,
        M70_R = 500485,
        M50_R = 500440,
        M30_R = 500439,

        Shift = 515020
    }
}
