using System.Collections.Generic;

namespace DORRAVEL.Models.Audiology
{
    public class WordTestSetModel
    {
        /// <summary>
        /// Per-test settings live in ConfigurationList. This model carries only the person, the
        /// notes and the diagnostics shared by the set.
        /// </summary>
        public WordTestPersonModel Person { get; set; }

        /// <summary>
        /// Client defined notes about the test.
        /// </summary>
        public string WordTestNotes { get; set; }

        /// <summary>
        /// The source code variant hash.  Used for debug/diagnostic purposes.
        /// </summary>
        public string Variant { get; set; }

        /// <summary>
        /// The patient's native language.
        /// </summary>
        public string UserNativeLanguage { get; set; }

        /// <summary>
        /// The list configurations that will be presented for this test.
        /// </summary>
        public IReadOnlyCollection<TestListConfiguration> ConfigurationList { get; set; }
    }
}
