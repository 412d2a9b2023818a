// Stand-in for the Eulear hearing-aid API: only what DORRAVEL.Models calls.
namespace DynamicHearing.Eulear.EulearApi.PropertyItems.PropertyItemIds.CAS
{
    /// <summary>
    /// Ids of the CAS curves that a fitting hands to the hearing aid.
    /// </summary>
    public enum CasPropertyItemIds
    {
        AudibilityTargets_dBSPL,
        ComfortTargets_dBSPL,
        MaximumGains_dB,
        MinGains_dB,
        MaximumOutputLimits_dBSPL
    }
}
