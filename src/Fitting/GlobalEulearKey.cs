namespace DORRAVEL.Models.Fitting
{
    /// <summary>
    /// This set of enums contains the names of the parameters in the Eulear firmware (0..512 int16_t values) that are signficant
    /// and should be modifiable via Console+ and Discovery+.
    /// </summary>
    public enum GlobalEulearKey
    {
        /// <summary>
        /// Corresponds to KEY_DSP_REMOTE_VP_LEVEL within the Theatre firmware
        /// </summary>
        VoicePromptVolume,

        /// <summary>
        /// Corresponds to KEY_DSP_REMOTE_PCFP_LEVEL within the Theatre firmware
        /// </summary>
        TuneAlertLevel,

        /// <summary>
        /// Corresponds to KEY_DSP_REMOTE_STARTUP_DELAY within the Theatre firmware
        /// </summary>
        StartupDelay,

        /// <summary>
        /// Corresponds to KEY_STREAMING_MIC_LEVEL within the Theatre firmware
        /// </summary>
        StreamingMicLevel
    }
}
