using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// This class represents an exact configuration of a speech audiometry test.
    /// </summary>
    public class TestListConfiguration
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

    }
}
