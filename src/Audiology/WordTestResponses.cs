using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    public class WordTestResponses
    {
        /// <summary>
        /// Sets the default Responses length. Nothing here enforces that a caller-supplied sequence
        /// has 50 entries.
        /// </summary>
        private const int NumberOfWordsPerTest = 50;

        /// <summary>
        /// All 50 responses, in alphabetical order by correct answer. Empty string ("") if the participant
        /// did not answer that question (but responded to others) or "NONE", if the participant quit before answering this particular word.
        /// </summary>
        public IEnumerable<string> Responses { get; set; } = Enumerable.Repeat("", NumberOfWordsPerTest).ToArray();

        /// <summary>
        /// Number of seconds that it took for (valid) test to complete (i.e. they didn't immediately quit).
        /// Zero if quit.
        /// </summary>
        public int WordTestDurationSec { get; set; }

        /// <summary>
        /// Derived from WordTestDurationSec and not serialized. It is TimeSpan.Zero when the test
        /// was quit.
        /// </summary>
        [JsonIgnore]
        public TimeSpan Duration => TimeSpan.FromSeconds(WordTestDurationSec);
    }
}
