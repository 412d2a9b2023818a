/*
 * This obsolete enum maps model names to numeric codes. Its codes match HltModelCode for every
 * shared name except Maestro, and Opus and Facett appear only here.
 */
using System;

namespace DORRAVEL.Models.Device
{
    [Obsolete("Not used anywhere")]
    public enum FullModelCode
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

        [Obsolete("Model Never Sold")]
        Symphony96 = 4360,
        Symphony = 1628,

        Maestro = 330682,
        Opus = 199610,
        Facett = 265146,
    };
}
