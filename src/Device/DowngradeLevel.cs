namespace DORRAVEL.Models.Device
{
    /// <summary>
    /// Device downgrade levels for AdaptaPro 10.x-era clients.
    /// </summary>
    public enum DowngradeLevel
    {
        /// <summary>
        /// The values are ordered 0 to 2 with NoDowngrade as the default.
        /// </summary>
        NoDowngrade = 0,
        VoyageurCapability = 1,
        SymphonyCapability = 2
    }
}
