/*
 * Read-only contract naming the clinician, subject, date and location of an audiogram.
 */
using System;

namespace DORRAVEL.Models.Audiology
{
    public interface IAudiogramMetadata
    {
        Person Clinician { get; }
        DateTime Date { get; }
        string Location { get; }
        Person Subject { get; }
    }
}
