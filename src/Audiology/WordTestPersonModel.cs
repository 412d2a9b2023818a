using Newtonsoft.Json;
using System;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// This holds the subject details that the obsolete WordTestMetadata carried inline.
    /// WordTestSetModel holds it as Person.
    /// </summary>
    public class WordTestPersonModel
    {
        /// <summary>
        /// The subject's first name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The subject's last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// This is not serialized. With null names it yields a single space, or a name with a stray
        /// leading or trailing space.
        /// </summary>
        [JsonIgnore]
        public string PersonFullName => FirstName + " " + LastName;

        /// <summary>
        /// The subject's e-mail address.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// The subject's phone number.
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// The subject's postal code.
        /// </summary>
        public string PostalCode { get; set; }

        /// <summary>
        /// Did the person opt-in when taking the test?
        /// </summary>
        public bool OptIn { get; set; }

        /// <summary>
        /// Time/Date client submitted the result
        /// </summary>
        public DateTime ClientDate { get; set; }

    }
}
