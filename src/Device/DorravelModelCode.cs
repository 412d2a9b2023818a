namespace DORRAVEL.Models.Device
{
    /// <summary>
    /// Model codes that were codified in Eclipse file format v. 1.00. Some clients still use this
    /// obsolete format and the corresponding codes.
    /// </summary>
    public enum DorravelModelCode
    {
        /// <summary>
        /// These small codes do not match the FullModelCode values for the same names. For example,
        /// Opus is 3 here but 199610 there.
        /// </summary>
        Opus = 3,
        Facett = 4,
        Maestro = 5,
        Harmony = 6
    }
}
