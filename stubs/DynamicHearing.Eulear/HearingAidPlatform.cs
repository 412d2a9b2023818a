// Stand-in for the Eulear hearing-aid API: only what DORRAVEL.Models calls.
namespace DynamicHearing.Eulear.EulearApi
{
    /// <summary>
    /// The DSP platforms that a hearing aid may run on.
    /// </summary>
    public enum HearingAidPlatform
    {
        FloatingPlatform,
        Artemis,
        Selena
    }
}
