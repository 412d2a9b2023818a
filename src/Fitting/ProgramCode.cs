namespace DORRAVEL.Models.Fitting
{
    /// <summary>
    /// Represents the program codes of Eulear Fitting objects. This ensures
    /// that programs can be abbreviated with a type-safe means. The program-code is the number
    /// that Eulear is expecting on the program-code fields of each fitting object.
    /// </summary>
    public enum ProgramCode
    {
        /// <summary>
        /// The values are fixed codes, not ordinals. None is 130, distinct from Unknown at 0.
        /// </summary>
        Unknown = 0,

        None = 130,
        Everyday = 10,
        Music = 20,
        Telephone = 30,
        BackgroundNoise = 40,
        Telecoil = 60,
        Party = 90,
        WindNoise = 100,
        Custom = 110,
        AuditoryNeuropathy = 250,

        Theatre = 48032,
        Quiet = 48033,
        StreamingGeneral = 48034
    }
}
