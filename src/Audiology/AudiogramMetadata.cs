using Newtonsoft.Json;
using System;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Represents metadata information for an Audiogram Dataset
    /// </summary>
    public struct AudiogramMetadata : IAudiogramMetadata
    {
        /// <summary>
        /// Gets the <see cref="Audiology.Person"/> whose Information is being recorded
        /// </summary>
        public Person Subject { get; }

        /// <summary>
        /// Gets the clinician whose Information is being recorded
        /// </summary>
        public Person Clinician { get; }

        /// <summary>
        /// Gets the Date where this Audiogram was recorded
        /// </summary>
        public DateTime Date { get; }

        /// <summary>
        /// Gets the Location of where the Diagnosis was made
        /// </summary>
        public string Location { get; }

        /// <summary>
        /// True if the Audiogram was Performed by the DORRAVEL Human Studies Team
        /// </summary>
        public bool PerformedByDorravel { get; }

        /// <summary>
        /// Gets extra comments made by the investigator
        /// </summary>
        public string Comment { get; }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramMetadata class.
        /// </summary>
        /// <param name="subject">The <see cref="Audiology.Person"/> whose Audiogram was taken</param>
        /// <param name="clinician">The <see cref="Audiology.Person"/> who took the Audiogram</param>
        /// <param name="date"><see cref="T:System.DateTime"/> when the test was taken</param>
        /// <param name="location">A string identifying the location where the test was taken</param>
        /// <param name="performedByDorravel">True if this audiogram was performed by the Dorravel Human Studies Team</param>
        /// <param name="comment">Extra Commentary made by the Clinician</param>
        [JsonConstructor]
        public AudiogramMetadata(Person subject, Person clinician, DateTime date,
                                 string location, bool performedByDorravel, string comment)
        {
            // No field is validated; Location and Comment may be null.
            Subject = subject;
            Clinician = clinician;
            Date = date;
            Location = location;
            // Keeps this flag apart from the clinician, so it holds even when Clinician is a
            // default Person.
            this.PerformedByDorravel = performedByDorravel;
            Comment = comment;
        }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramMetadata class.
        /// </summary>
        /// <param name="subject">The <see cref="Audiology.Person"/> whose Audiogram was taken</param>
        /// <param name="clinician">The <see cref="Audiology.Person"/> who took the Audiogram</param>
        /// <param name="date"><see cref="T:System.DateTime"/> when the test was taken</param>
        /// <param name="location">A string identifying the location where the test was taken</param>
        /// <param name="performedByDorravel">True if this audiogram was performed by the Dorravel Human Studies Team</param>
        public AudiogramMetadata(Person subject, Person clinician, DateTime date,
                                 string location, bool performedByDorravel)
            : this(subject, clinician, date, location, performedByDorravel, null)
        { }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramMetadata class.
        /// </summary>
        /// <param name="subject">The <see cref="Audiology.Person"/> whose Audiogram was taken</param>
        /// <param name="clinician">The <see cref="Audiology.Person"/> who took the Audiogram</param>
        /// <param name="date"><see cref="T:System.DateTime"/> when the test was taken</param>
        /// <param name="location">A string identifying the location where the test was taken</param>
        [Obsolete("Please use the constructor that has a [performedByDorravel] parameter.")]
        public AudiogramMetadata(Person subject, Person clinician, DateTime date, string location)
            : this(subject, clinician, date, location, false, null)
        { }
    }
}
