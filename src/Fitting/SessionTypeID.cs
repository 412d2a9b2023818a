namespace DORRAVEL.Models.Fitting
{
    /// <summary>
    /// Represents the session types of Eulear sessions. This ensures
    /// that sessions can be abbreviated with a type-safe means. The session-type-id is the number
    /// that Eulear is expecting on the session-type-id fields of each session object.
    /// </summary>
    public enum SessionTypeID
    {
        /// Unspecified Session Type (Denotes a corrupted eulear response)
        Undefined = 0,

        /// The session type id corresponding to a oversighted fitting where a patient
        /// is fit by an agent with little or not formal training in the matter.
        Dispatch = 1,

        /// The session type id corresponding to a traditional original fitting, where
        /// The patient is fit by an audiologist or hearing instrument specialist that
        /// has completed a formal degree or training program and continuing education
        /// requirements.
        FirstFit = 2,

        /// The session type id corresponding to an optimization fitting, in which
        /// FirstFit is performed and the patient shows up at a second session.
        FineTune = 3,

        /// The session type id corresponding to a "Second Opinion" fitting, where
        /// a different clinician alters the instruments. This is a very similar use
        /// case as a FineTune fitting, except it is perofrmed at any point in time,
        /// should another qualified clinician doubt your original fitting.  The
        /// distinction of this type, as well, is that the patient should
        /// understand (and accept) any fees that are incurred by this additional
        /// service being rendered here.
        Patch = 4,

        /// <summary>
        /// TechnicianBackup has no description. Its value 5 continues the sequence.
        /// </summary>
        TechnicianBackup = 5
    }
}
