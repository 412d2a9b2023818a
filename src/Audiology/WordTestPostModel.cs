using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// The Model for Posting to the Official DORRAVEL WR Testing API Project
    /// </summary>
    public class WordTestPostModel
    {
        private const int NumberOfWordsPerTest = 50;

        public int ListID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Unlike the other models this has no JsonIgnore, so the concatenated name is serialized
        /// with the post.
        /// </summary>
        public string PersonFullName => FirstName + " " + LastName;

        public string EmailAddress { get; set; }

        public string PhoneNumber { get; set; }

        public bool OptIn { get; set; }

        public bool IsAided { get; set; }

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

        public int AudioConditionID { get; set; }

        public int WordScorePresented { get; set; }

        public string WordTestNotes { get; set; }

        public string ClientDateStr { get; set; }

        public string ResultURL { get; set; }

        public WordTestPropertyBag UserData { get; set; }

        /// <summary>
        /// Convert a ListID from testing-database format to a 0-based index.  IE 101 becomes 0; 
        /// 102 becomes 1; 110 becomes 9; 201 becomes 10...
        /// </summary>
        /// <param name="englishListId">a list ID in format [1+]01 to [8or9]10</param>
        private static int GetListIndex(int englishListId) => (englishListId / 100 - 1) * 10 + (englishListId % 100 - 1);

        /// <summary>
        /// ListID uses the testing-database format. Index 9 becomes (1 + 9/10)*100 + (1 + 9%10) =
        /// 110, and GetListIndex reverses it: (110/100 - 1)*10 + (110%100 - 1) = 9.
        /// </summary>
        [Obsolete]
        public static WordTestPostModel FromSeparateModels(
            WordTestMetadata metadata,
            WordTestResponses responses,
            string resultUrl,
            int wordScorePresented)
        {
            // Checking the index first lets ListId.Value below be read without a null exception.
            if (!metadata.IsValidList)
            {
                throw new ArgumentException("Metadata does not specify a valid list");
            }

            return new WordTestPostModel
            {
                AudioConditionID = metadata.AudioConditionID,
                ClientDateStr = metadata.ClientDate.ToString(),
                EmailAddress = metadata.EmailAddress,
                FirstName = metadata.FirstName,
                LastName = metadata.LastName,
                IsAided = metadata.IsAided,
                ListID = metadata.ListId.Value,
                OptIn = metadata.OptIn,
                PhoneNumber = metadata.PhoneNumber,
                UserData = metadata.PostalCode != null ? new WordTestPropertyBag { PostalCode = metadata.PostalCode } : null,
                WordTestNotes = metadata.WordTestNotes,
                Responses= responses.Responses,
                WordTestDurationSec = responses.WordTestDurationSec,
                ResultURL = resultUrl,
                WordScorePresented = wordScorePresented
            };
        }

        [Obsolete]
        public WordTestMetadata GetMetadata(string language, string variant)
        {
            return new WordTestMetadata
            {
                AudioConditionID = AudioConditionID,
                ClientDate = this.ClientDateStr != null ? DateTime.Parse(this.ClientDateStr) : default(DateTime),
                EmailAddress = EmailAddress,
                FirstName = FirstName,
                LastName = LastName,
                IsAided = IsAided,
                ListIndex = GetListIndex(ListID),
                OptIn = OptIn,
                PhoneNumber = PhoneNumber,
                PostalCode = this.UserData?.PostalCode,
                WordTestNotes = WordTestNotes,
                Language = language,
                Variant = variant
            };
        }

        public WordTestResponses GetResponses()
        {
            return new WordTestResponses
            {
                Responses = this.Responses,
                WordTestDurationSec = this.WordTestDurationSec
            };
        }
    }
}
