/*
 * Numeric HLT model codes. HltWireless96 and the obsolete Symphony96 share 4360, so a value of
 * 4360 cannot be turned back into one distinct name. Maestro and MaestroOldReceiver have separate
 * codes.
 */
using System;

namespace DORRAVEL.Models.Device
{
    public enum HltModelCode
    {
        Unknown = 0,

        Enhancer = 152,
        SIE10 = 156,
        SIE10PB = 158,
        LS = 161,
        LOF = 162,
        SIE312 = 167,
        SIE312PB = 168,
        SIE64 = 500, // also known as the SIE32
        BTE64 = 510,
        LS2 = 1612,
        LOF2 = 1622,
        SIE2 = 1672,
        SIE64E = 3260,
        HltWireless96 = 4360,

        [Obsolete("Use the HltWireless96 member instead")]
        Symphony96 = 4360, // coincidentally overlaps DORRAVEL full model for Symphony96

        Symphony = 1628,
        MaestroOldReceiver = 9236,
        Maestro = 9239,
        Harmony = 4560
    }
}
