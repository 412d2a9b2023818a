namespace DORRAVEL.Models.Fitting
{
    /// <summary>
    /// The values are fixed family codes, and Earhook_old is negative. Unknown sits at 0, so an
    /// unset field reads as Unknown.
    /// </summary>
    public enum TubeFamily
    {
        // !! INTEROP CRITICAL - NEVER DELETE BEFORE Sh!ft/Lotus IS PHASED OUT IN THE US
        Earhook_old = -1,

        // Family Code for BTE60 extension tube (sizes 0-4)
        B = 25,

        // Family Code for BTE64(?) (high-frequency) earhook (sizes 0-4) EXCEPT size 1
        HF = 29,

        // Family Code for BTE64(?) standard-lof earhook (sizes 0-4) EXCEPT size 1
        Earhook = 41,

        // Family Code for BTE64(?) standard- tight earhook (size M)
        P = 50,

        // Family Code for high-frequency ear tips (Tulip, sizes 0-4)
        N = 160,

        // Family Code for standard-lof tips (Classic, sizes 0-4)
        M = 176,

        // Family Code for standard-tight ear tips (Tight)
        FP = 192,

        // Receiver Type unknown or polite style
        Unknown = 0
    };
}
