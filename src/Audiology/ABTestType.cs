namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Test types accepted by the Audiology API.
    /// </summary>
    public enum ABTestType
    {
        /// <summary>
        /// SRT is 0 and therefore the default. WR is 1.
        /// </summary>
        SRT,
        WR  // Word Recognition
    }
}
