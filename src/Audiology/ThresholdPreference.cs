namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Determines whether to use masked, unmasked, or both types of thresholds.
    /// </summary>
    public enum ThresholdPreference
    {
        /// <summary>
        /// PreferMasked is 0, so it is the default when no preference is given.
        /// </summary>
        PreferMasked,
        PreferUnmasked,
        OnlyMasked,
        OnlyUnmasked,
    }
}
