using System;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// This class represents an exact configuration of a speech audiometry test.
    /// </summary>
    [Obsolete(@"This class is only used for the obsolete ctrl.dorravel endpoint /api/spt/start. " +
              @"Use [TestListConfiguration] and" +
              @"[WordTestSetModel] instead")]
    public class WordTestMetadata
    {
        /// <summary>
        /// A 0-based index representing the list composition for the test
        /// </summary>
        public int? ListIndex { get; set; }

        /// <summary>
        /// A number between 101-110 and 801-810 representing the list composition for the test
        /// </summary>
        [JsonIgnore]
        public int? ListId => (1 + ListIndex / 10) * 100 + (1 + ListIndex % 10);

        /// <summary>
        /// Convenience property to check if ListIndex = null, so that code isn't littered
        /// with checks for null.
        /// </summary>
        [JsonIgnore]
        public bool IsValidList => ListIndex != null;
        
        /// <summary>
        /// The subject's first name.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// The subject's last name.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// String concatenation treats a null name as empty, so null names give " " or a name with
        /// a stray leading or trailing space.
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
        /// Is this test performed while the user is wearing his instruments?
        /// </summary>
        public bool IsAided { get; set; }

        /// <summary>
        /// An ID of a database record of type DORRAVELTestingDB.SPT.AudioCondition
        /// </summary>
        public int AudioConditionID { get; set; }

        /// <summary>
        /// The test language.  Must match a value in Eulear.Testing.LanguageManager.Tests
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// Client defined notes about the test.
        /// </summary>
        public string WordTestNotes { get; set; }

        /// <summary>
        /// Time/Date client submitted the result
        /// </summary>
        public DateTime ClientDate { get; set; }

        /// <summary>
        /// The source code variant hash.  Used for debug/diagnostic purposes.
        /// </summary>
        public string Variant { get; set; }
    }
}
