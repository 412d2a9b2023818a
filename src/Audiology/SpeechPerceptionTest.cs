/*
 * Holds one speech perception result: fourteen per-feature recognition values in 0..1, four raw
 * integer scores, and descriptive fields (name, notes, date, aided flag, audio condition). It
 * converts the result to and from a packed byte array and XML, reads it from a URL query string,
 * and fetches it as JSON from a web service. Text input enters through TryParse, which takes
 * either the XML path (XmlSerializer calling ReadXml) or the query path (QueryStringResult, then
 * FromQueryString). Most paths end in SetValue, whose 0..1 check guards the feature values, while
 * the JSON constructor assigns them without that check. Only Rhotacisation is optional; a missing
 * one is held as NaN, which Equals treats as equal to NaN.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DORRAVEL.Models.Audiology
{
    public class SpeechPerceptionTest : IXmlSerializable 
    {
        /// <summary>
        /// In the packed form, four score bytes follow the feature values, in the order given by
        /// the four indices below.
        /// </summary>
        const int ScoreByteCount = 4;
        const int VowelScoreIndex = 0;
        const int ConsonantScoreIndex = 1;
        const int WordScoreIndex = 2;
        const int NoResponseIndex = 3;

        /// <summary>
        /// Inclusive upper bound on NoResponses for IsReliableForFitting.
        /// </summary>
        const int MAX_SPT_MISSES_FOR_VALID_PREDICTION = 5;

        /// <summary>
        /// Element and attribute names come from nameof, so renaming one of these properties
        /// changes the XML written and stops ReadXml from recognising XML written under the old
        /// name.
        /// </summary>
        const string ConsonantScoreTagName = nameof(ConsonantScore);
        const string VowelScoreTagName = nameof(VowelScore);
        const string WordScoreTagName = nameof(WordScore);
        const string NoResponsesTagName = nameof(NoResponses);
        const string NotesTagName = nameof(Notes);

        const string NameAttrName = nameof(Name);
        const string DateAttrName = nameof(Date);
        const string IsAidedAttrName = nameof(IsAided);
        const string AudioConditionAttrName = nameof(AudioCondition);

        /// <summary>
        /// Creates an <see cref="SpeechPerceptionTest"/> from its byte representation
        /// </summary>
        [Obsolete("This implementation does not serialise or deserialise the Rhotacisation feature")]
        public static SpeechPerceptionTest FromBytes(byte[] sptData)
        {
            if (sptData == null)
            {
                throw new ArgumentNullException(nameof(sptData));
            }

            // A buffer made only of zero bytes, of any length, yields null rather than a test, and
            // this check runs before the length check.
            if (sptData.All(x => x == 0))
            {
                // All the data in the stream is null
                return null;
            }

            // With thirteen mandatory features, expected is 13 * 2 + 4 = 30 bytes; a 31-byte
            // buffer is also accepted, and its last byte is never read.
            var numberOfValues = AllFeatures.Where(IsMandatory).Count(); 
            var expected = (numberOfValues * sizeof(ushort)) + ScoreByteCount;
            if (sptData.Length != expected && sptData.Length != expected + 1) // There may be an optional parity byte at the end of the data
            {
                throw new ArgumentException($"Byte array was of length {sptData.Length}, not the expected length {expected}");
            }

            var featureValues = new ushort[numberOfValues];
            var scoreValues = new byte[ScoreByteCount];

            // Buffer.BlockCopy copies raw bytes, so each ushort is read in the byte order of the
            // running machine, and feature i occupies bytes 2i and 2i+1.
            Buffer.BlockCopy(sptData, 0, featureValues, 0, numberOfValues * sizeof(ushort));
            Buffer.BlockCopy(sptData, numberOfValues * sizeof(ushort), scoreValues, 0, ScoreByteCount);

            // Indexing by (int)f works only because the mandatory features are the enum values
            // 0..12 and Rhotacisation comes last. Each stored value is divided by 65535, so 32768
            // becomes about 0.50001, and Rhotacisation is set to NaN.
            var allFeatures = AllFeatures.ToDictionary(f => f, f => IsMandatory(f) ? featureValues[(int)f] / (float)ushort.MaxValue : float.NaN);
            // The public constructor passes each value through SetValue. A scaled value always
            // falls in 0..1, and NaN passes the range check because every comparison with NaN is
            // false.
            return new SpeechPerceptionTest(scoreValues[VowelScoreIndex], scoreValues[ConsonantScoreIndex], scoreValues[WordScoreIndex], scoreValues[NoResponseIndex], allFeatures);
        }

        [Obsolete("This implementation does not serialise or deserialise the Rhotacisation feature")]
        public byte[] ToBytes()
        {
            // The layout mirrors FromBytes: 26 bytes of features in enum order, then the vowel,
            // consonant, word and no-response bytes, with no parity byte written.
            var numberOfValues = AllFeatures.Where(IsMandatory).Count();
            var numberOfBytes = (numberOfValues * sizeof(ushort)) + ScoreByteCount;
            var data = new byte[numberOfBytes];
            var featureValues = new ushort[numberOfValues];
            var scoreValues = new byte[ScoreByteCount];

            foreach (var feature in AllFeatures.Where(IsMandatory))
            {
                // The cast truncates the product, so 0.5 becomes 32767 and reads back as about
                // 0.49999. A NaN or out-of-range value, possible only through the JSON
                // constructor, gives an unspecified ushort.
                featureValues[(int)feature] = (ushort)(GetValue(feature) * ushort.MaxValue);
            }

            // In an unchecked context the byte cast keeps only the low eight bits, so a score of
            // 300 is stored as 44, and negative scores wrap as well.
            scoreValues[VowelScoreIndex] = (byte)VowelScore;
            scoreValues[ConsonantScoreIndex] = (byte)ConsonantScore;
            scoreValues[WordScoreIndex] = (byte)WordScore;
            scoreValues[NoResponseIndex] = (byte)NoResponses;

            Buffer.BlockCopy(featureValues, 0, data, 0, featureValues.Length * sizeof(ushort));
            Buffer.BlockCopy(scoreValues, 0, data, featureValues.Length * sizeof(ushort), ScoreByteCount);

            return data;
        }

        /// <summary>
        /// Both start empty, but the constructors that take them store whatever is passed,
        /// including null, and ReadXml stores null for Name when its attribute is absent.
        /// </summary>
        public string Name { get; private set; } = "";
        public string Notes { get; private set; } = "";

        /// <summary>
        /// Leaves every feature and score at zero, Name and Notes empty, Date at default(DateTime)
        /// and no audio condition.
        /// </summary>
        protected SpeechPerceptionTest()
        {
        }

        /// <summary>
        /// Constructor to create a pass-on spt from <see cref="BasilSandbox.GroundTruthUnscoredTest">a ground truth.</see> 
        /// </summary>
        public SpeechPerceptionTest(int vowelScore, int consonantScore, int wordScore, int noResponses, IDictionary<Feature, float> allFeatureValues)
        {
            // A feature absent from the dictionary stays at zero, not NaN. Any value outside 0..1
            // throws ArgumentOutOfRangeException before the scores are set.
            foreach (var kv in allFeatureValues)
            {
                SetValue(kv.Key, kv.Value);
            }

            // Unlike the feature values, the scores are stored as given, with no range check.
            VowelScore =  vowelScore;
            ConsonantScore = consonantScore;
            WordScore = wordScore;
            NoResponses = noResponses;
        }

        /// <summary>
        /// Constructor to create a full spt from test form.
        /// </summary>
        public SpeechPerceptionTest(
            bool isAided,
            string name,
            DateTime date,
            AudioCondition? testAudioCondition,
            int vowelScore,
            int consonantScore,
            int wordScore,
            int noResponses,
            string notes,
            IDictionary<Feature, float> allFeatureValues)
            : this(vowelScore, consonantScore, wordScore, noResponses, allFeatureValues)
        {   
            // These assignments run after the chained constructor, so a bad feature value throws
            // before any descriptive field is set.
            IsAided = isAided;
            Name = name;
            Date = date;
            TestAudioCondition = testAudioCondition;
            Notes =  notes;
        }

        /// <summary>
        /// Newtonsoft.Json uses this constructor for FetchAsync responses, matching parameters to
        /// JSON property names. Values are assigned directly, so no 0..1 check runs, and a null or
        /// absent rhotacisation becomes NaN.
        /// </summary>
        [JsonConstructor]
        protected SpeechPerceptionTest(
            bool isAided,
            string name,
            DateTime date,
            AudioCondition? testAudioCondition,
            float voicing,
            float nasality,
            float affrication,
            float hFNoise,
            float consonantPlace,
            float manner,
            float consonantPlace2,
            float diphthongisation,
            float vowelHeight,
            float vowelPlace,
            float vowelLength,
            float vowelContour,
            float lipRounding,
            float? rhotacisation,
            int vowelScore,
            int consonantScore,
            int wordScore,
            int noResponses,
            string notes)
        {
            IsAided = isAided;
            Name = name;
            Date = date;
            TestAudioCondition = testAudioCondition;
            Voicing = voicing;
            Nasality = nasality;
            Affrication = affrication;
            HFNoise = hFNoise;
            ConsonantPlace = consonantPlace;
            Manner = manner;
            ConsonantPlace2 = consonantPlace2;
            Diphthongisation = diphthongisation;
            VowelHeight = vowelHeight;
            VowelPlace = vowelPlace;
            VowelLength = vowelLength;
            VowelContour = vowelContour;
            LipRounding = lipRounding;
            Rhotacisation = rhotacisation ?? float.NaN;
            VowelScore = vowelScore;
            ConsonantScore = consonantScore;
            WordScore = wordScore;
            NoResponses = noResponses;
            Notes = notes;
        }

        /// <summary>
        /// Only Rhotacisation is optional: it is left out of the packed byte form, and when missing
        /// from query strings or XML it becomes NaN.
        /// </summary>
        private static bool IsMandatory(Feature f)
        {
            return f != Feature.Rhotacisation;
        }

        /// <summary>
        /// Enum.GetValues returns the members sorted by value, so iteration runs from Voicing (0)
        /// to Rhotacisation (13), and each enumeration builds a new array.
        /// </summary>
        public static IEnumerable<Feature> AllFeatures
        {
            get
            {
                return Enum.GetValues(typeof(Feature)).Cast<Feature>();
            }
        }

        /// <summary>
        /// The score-only constructor leaves IsAided false, Date at default(DateTime) and
        /// TestAudioCondition null; only the full constructors and ReadXml set them.
        /// </summary>
        public bool IsAided { get; private set; }
        public DateTime Date { get; private set; }

        public AudioCondition? TestAudioCondition { get; private set; }

        /// <summary>
        /// Recognition of voicing of syllable onsets and codas with ability to distinguish “voiceless” (e.g., /p/ as opposed to /b/) and “voiced” classes.
        /// </summary>
        public float Voicing { get; private set; }
    
        /// <summary>
        /// Recognition of nasality of syllable onsets and codas with ability to distinguish “nasal” (e.g., /m/ as opposed to /b/) and oral classes.
        /// </summary>
        public float Nasality { get; private set; }
            
        /// <summary>
        /// Recognition of the manner syllable onsets and codas with ability to distinguish “affricated or strident” (e.g., * /ts/as opposed to /k/*) and non-affricated classes.
        /// </summary>
        public float Affrication { get; private set; }

        /// <summary>
        /// Recognition of high-Frequency Noise
        /// </summary>
        public float HFNoise { get; private set; }

        /// <summary>
        /// Recognition of the primary place of articulation syllable onsets and codas (e.g., /b/ as opposed to /d/ and /g/) with ability to distinguish three primary classes: * “bilabial or labiodental” (e.g., /b/, /p/, /f/, /v/, /m/ etc.); *“alveolar, palatal or palatoalveolar” (e.g., /d/,*/t/, /n/, /s/, /z/, /ʒ/, /ʃ/, /j/ etc.), and *“velar” (e.g., /g/, /k/, /ŋ/, /ɡ/).
        /// </summary>
        public float ConsonantPlace { get; private set; }

        /// <summary>
        /// Recognition of manner of syllable onsets and codas (e.g., /t/ as opposed to /k/) with ability to distinguish “plosive or lateral” (e.g., T as in “kit” as opposed to N as in “kin”) and * “fricative or glide” (e.g., S as in “kiss” as opposed to p as in “kin”) classes.
        /// </summary>
        public float Manner { get; private set; }

        /// <summary>
        /// Residual amount of information on the primary place of articulation were easier to identify and not easily extractable from the burst area (e.g., for fricatives) and spectral holes for nasal consonants, and glides.
        /// </summary>
        public float ConsonantPlace2 { get; private set; }

        /// <summary>
        /// Recognition of diphthongisation (e.g., /e/ and */eɪ/*) with ability to distinguish “single” (e.g., /e/) vs. “compound” vowels (e.g., */aɪ/*).
        /// </summary>
        public float Diphthongisation { get; private set; }

        /// <summary>
        /// Recognition of vowel height with ability to distinguish three classes * “low” (e.g., /ɛ/ and /æ/), “mid” (e.g., /ʌ/ and /ə/), and “high” nuclei (e.g., /ɔɪ/ and /j/).
        /// </summary>
        public float VowelHeight { get; private set; }

        /// <summary>
        /// Recognition of vowel place of articulation with ability to distinguish three classes: * “back” vowels (e.g., /ɔ/ and * /ɔɪ/), central vowels (e.g., /ʌ/ and /ə/), and “front vowels” (e.g., /ɛ/ and /æ/*).
        /// </summary>
        public float VowelPlace { get; private set; }

        /// <summary>
        /// Recognition of vowel length with ability to distinguish “long” (e.g., /e/ and /ɔɪ/) and “short” vowels (e.g., /ʌ/ and /u/).
        /// </summary>
        public float VowelLength { get; private set; }
    
        /// <summary>
        /// Recognition of vowel formant (F2) transition (e.g., / ei/ and * ɛi/).*
        /// </summary>
        public float VowelContour { get; private set; }

        /// <summary>
        /// Recognition of lip-rounding (e.g., /u/ and /ʊ/) with ability to distinguish “rounded” (e.g., /u/ and /ʊ/) and “spread vowels” (e.g ɛ and /æ/).
        /// </summary>
        public float LipRounding { get; private set; }

        /// <summary>
        /// Recognition of vowel rhotacisation.
        /// </summary>
        public float Rhotacisation { get; private set; }

        /// <summary>
        /// Raw vowel score from test. Not intended for analytical purposes.
        /// </summary>
        public int VowelScore { get; private set; }

        /// <summary>
        /// Raw consonant score from test. Not intended for analytical purposes.
        /// </summary>
        public int ConsonantScore { get; private set; }

        /// <summary>
        /// Raw word score from test. Not intended for analytical purposes.
        /// </summary>
        public int WordScore { get; private set; }

        /// <summary>
        /// Raw unscored count from test. Not intended for analytical purposes.
        /// </summary>
        public int NoResponses { get; private set; }

        /// <summary>
        /// An integer cast to Feature that names no member, such as 14, reaches the throw below.
        /// </summary>
        public float GetValue(Feature feature)
        {
            switch (feature)
            {
                case Feature.Voicing:
                    return Voicing;
                case Feature.Nasality:
                    return Nasality;
                case Feature.Affrication:
                    return Affrication;
                case Feature.HFNoise:
                    return HFNoise;
                case Feature.ConsonantPlace:
                    return ConsonantPlace;
                case Feature.Manner:
                    return Manner;
                case Feature.ConsonantPlace2:
                    return ConsonantPlace2;
                case Feature.Diphthongisation:
                    return Diphthongisation;
                case Feature.VowelHeight:
                    return VowelHeight;
                case Feature.VowelPlace:
                    return VowelPlace;
                case Feature.VowelLength:
                    return VowelLength;
                case Feature.VowelContour:
                    return VowelContour;
                case Feature.LipRounding:
                    return LipRounding;
                case Feature.Rhotacisation:
                    return Rhotacisation;
            }

            throw new ArgumentException("Unrecognised SPT feature " + feature.ToString(), nameof(feature));
        }

        /// <summary>
        /// The range check runs before the switch. NaN passes it because both comparisons are
        /// false, which is how an optional feature is stored as NaN, while an infinity fails it.
        /// </summary>
        protected void SetValue(Feature feature, float value)
        {
            if (value > 1 || value < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            switch (feature)
            {
                case Feature.Voicing:
                    Voicing = value;
                    return;
                case Feature.Nasality:
                    Nasality = value;
                    return;
                case Feature.Affrication:
                    Affrication = value;
                    return;
                case Feature.HFNoise:
                    HFNoise = value;
                    return;
                case Feature.ConsonantPlace:
                    ConsonantPlace = value;
                    return;
                case Feature.Manner:
                    Manner = value;
                    return;
                case Feature.ConsonantPlace2:
                    ConsonantPlace2 = value;
                    return;
                case Feature.Diphthongisation:
                    Diphthongisation = value;
                    return;
                case Feature.VowelHeight:
                    VowelHeight = value;
                    return;
                case Feature.VowelPlace:
                    VowelPlace = value;
                    return;
                case Feature.VowelLength:
                    VowelLength = value;
                    return;
                case Feature.VowelContour:
                    VowelContour = value;
                    return;
                case Feature.LipRounding:
                    LipRounding = value;
                    return;
                case Feature.Rhotacisation:
                    Rhotacisation = value;
                    return;
            }

            throw new ArgumentException("Unrecognised SPT feature " + feature.ToString(), nameof(feature));
        }

        /// <summary>
        /// With the limit of five, a test with 5 unscored items is reliable and one with 6 is not.
        /// </summary>
        public bool IsReliableForFitting => NoResponses <= MAX_SPT_MISSES_FOR_VALID_PREDICTION;

        public override bool Equals(object obj)
        {
            // A non-test object becomes null through the as cast and so compares unequal.
            return Equals(obj as SpeechPerceptionTest);
        }

        public bool Equals(SpeechPerceptionTest other)
        {
            // The class defines no == operator, so this is a reference null check.
            if (other == null)
            {
                return false;
            }

            foreach (var feature in AllFeatures)
            {
                var f1 = GetValue(feature);
                var f2 = other.GetValue(feature);
                // NaN never equals itself, so two NaN values, such as two missing Rhotacisation
                // values, are matched here explicitly.
                if (f1 != f2 && !(float.IsNaN(f1) && float.IsNaN(f2)))
                {
                    return false;
                }
            }

            if (WordScore != other.WordScore)
            {
                return false;
            }

            if (ConsonantScore != other.ConsonantScore)
            {
                return false;
            }

            if (VowelScore != other.VowelScore)
            {
                return false;
            }

            if (NoResponses != other.NoResponses)
            {
                return false;
            }

            // String != is ordinal, so null and an empty Name or Notes count as different.
            if (Notes != other.Notes)
            {
                return false;
            }

            if (Name != other.Name)
            {
                return false;
            }

            if (IsAided != other.IsAided)
            {
                return false;
            }

            // DateTime equality compares ticks only and ignores Kind.
            if (Date != other.Date)
            {
                return false;
            }

            if (TestAudioCondition != other.TestAudioCondition)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Only the feature values feed the hash, so tests that differ only in scores or
            // descriptive fields share a hash. In an unchecked context the multiplication wraps on
            // overflow.
            var hash = 17;
            foreach (Feature f in Enum.GetValues(typeof(Feature)))
            {
                hash = (hash * 486187739) + GetValue(f).GetHashCode();
            }
            return hash;
        }

        /// <summary>
        /// Turns a query string of key=value pairs into feature values, the four scores and
        /// optional descriptive tokens. TryCreate reports failure by returning false, while the
        /// public constructor throws.
        /// </summary>
        private class QueryStringResult
        {
            /// <summary>
            /// Keys are matched with the dictionary's ordinal, case-sensitive comparer, so "C" does
            /// not match "c".
            /// </summary>
            private const string ConsonantScoreQueryToken = "c";
            private const string VowelScoreQueryToken = "v";
            private const string WordScoreQueryToken = "w";
            private const string NoResponsesQueryToken = "nr";
            private const string NotesQueryToken = "nt";
            private const string FirstNameQueryToken = "n1";
            private const string SecondNameQueryToken = "n2";
            private const string DateQueryToken = "d";
            private const string IsAidedQueryToken = "a";
            private const string AudioConditionQueryToken = "aud";


            private readonly Dictionary<string,string> tokens;
            private readonly Dictionary<Feature, float> values;

            /// <summary>
            /// These keys are part of the link format: changing one makes links built with the
            /// former key fail on that feature. "vP" must be written with that exact case.
            /// </summary>
            public static string GetQueryToken(Feature feature)
            {
                switch(feature)
                {
                    case Feature.Voicing:
                        return "vo";
                    case Feature.Nasality:
                        return "na";
                    case Feature.Affrication:
                        return "af";
                    case Feature.HFNoise:
                        return "du";
                    case Feature.ConsonantPlace:
                        return "pl";
                    case Feature.Manner:
                        return "ma";
                    case Feature.ConsonantPlace2:
                        return "pc";
                    case Feature.Diphthongisation:
                        return "di";
                    case Feature.VowelHeight:
                        return "he";
                    case Feature.VowelPlace:
                        return "vP";
                    case Feature.VowelLength:
                        return "le";
                    case Feature.VowelContour:
                        return "f2";
                    case Feature.LipRounding:
                        return "li";
                    case Feature.Rhotacisation:
                        return "rh";
                    default:
                        throw new ArgumentException("Unknown feature specified");
                }
            }

            public static bool TryCreate(string queryString, out QueryStringResult result)
            {
                // TryParse rejects null text before calling this; a null queryString would make
                // IndexOf throw NullReferenceException.
                var startIndex = queryString.IndexOf('?');
                // Anything up to and including the first '?' is dropped, so a full URL works as
                // input, and so does a query string that starts with '?'.
                var minimisedQueryString = startIndex >= 0 ? queryString.Substring(startIndex+1) : queryString;
                // Each pair splits at its first '=', and the key and value are percent-decoded,
                // with '+' left as is. A pair without '=' fails the match and yields an empty key
                // and value. A repeated key, including two such pairs, makes ToDictionary throw
                // ArgumentException instead of returning false.
                var tokens = minimisedQueryString.Split('&')
                    .Select(keyValue => Regex.Match(keyValue, @"^([^=]+)=(.*)$"))
                    .ToDictionary(match => Uri.UnescapeDataString(match.Groups[1].Value), match => match.Groups.Count > 1 ? Uri.UnescapeDataString(match.Groups[2].Value) : null);

                // Features are checked in enum order, and the first mandatory feature that is
                // missing, unparsable or out of range ends the parse.
                var values = new Dictionary<Feature, float>();
                foreach (var feature in AllFeatures)
                {
                    // Values are read with the invariant culture, so a link reads the same on every
                    // machine. A value outside 0..1 fails here rather than in the constructor.
                    if (tokens.TryGetValue(GetQueryToken(feature), out var valueToken) && float.TryParse(valueToken, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                    {
                        if (value > 1 || value < 0)
                        {
                            result = null;
                            return false;
                        }
                        values.Add(feature, value);
                    }
                    else if (!IsMandatory(feature))
                    {
                        // An absent or unparsable optional feature becomes NaN, where the same
                        // state in a mandatory feature fails below.
                        values.Add(feature, float.NaN);
                    }
                    else
                    {
                        result = null;
                        return false;
                    }
                }
                // Scores are parsed in word, consonant, vowel, no-response order, and the && stops
                // at the first one that is missing or not an integer. int.TryParse here uses the
                // current culture and accepts negative values.
                if (tryParseToken(WordScoreQueryToken, out var wordScore) &&
                    tryParseToken(ConsonantScoreQueryToken, out var consonantScore) &&
                    tryParseToken(VowelScoreQueryToken, out var vowelScore) &&
                    tryParseToken(NoResponsesQueryToken, out var noResponseCount))
                {
                    result = new QueryStringResult(tokens, values, wordScore, consonantScore, vowelScore, noResponseCount);
                    return true;
                }

                result = null;
                return false;

                // A local function, so it can read the tokens dictionary built above. A missing
                // key sets value to zero and reports false.
                bool tryParseToken(string key,  out int value)
                {
                    if (tokens.TryGetValue(key, out var valueString))
                    {
                        return int.TryParse(valueString, out value);
                    }
                    value = 0;
                    return false;
                }
            }

            /// <summary>
            /// Unlike TryCreate, this removes only a leading '?', so with a full URL the first key
            /// keeps everything before its '='. Missing or unparsable data throws ArgumentException
            /// instead of returning false.
            /// </summary>
            public QueryStringResult(string queryString)
            {
                var minimisedQueryString = queryString;
                if (queryString.StartsWith("?"))
                {
                    minimisedQueryString = queryString.Substring(1);
                }

                // The same splitting as TryCreate, with the same ArgumentException on a repeated
                // key.
                tokens = minimisedQueryString.Split('&')
                    .Select(keyValue => Regex.Match(keyValue, @"^([^=]+)=(.*)$"))
                    .ToDictionary(match => Uri.UnescapeDataString(match.Groups[1].Value), match => match.Groups.Count > 1 ? Uri.UnescapeDataString(match.Groups[2].Value) : null);

                // Every mandatory feature is required here; a missing optional feature
                // (Rhotacisation) becomes NaN, as in TryCreate.
                values = AllFeatures.ToDictionary(feature => feature, feature =>
                {
                    if (!tokens.TryGetValue(GetQueryToken(feature), out var valueToken))
                    {
                        if (!IsMandatory(feature))
                        {
                            return float.NaN;
                        }

                        throw new ArgumentException(string.Format("Query string did not contain a definition for feature {0}", feature), new KeyNotFoundException());
                    }
                    // No 0..1 check is made here, so an out-of-range value gets through and is
                    // rejected later by SetValue in the SpeechPerceptionTest constructor.
                    if (!float.TryParse(valueToken, NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
                    {
                        throw new ArgumentException(string.Format("Query string value for feature {0} could not be parsed as a floating point number", feature), new FormatException());
                    }
                    return value;
                });

                // Scores are read in word, consonant, vowel, no-response order, so the error names
                // the first one that is missing or malformed.
                WordScore = GetTokenOrThrow(WordScoreQueryToken, nameof(WordScore));
                ConsonantScore = GetTokenOrThrow(ConsonantScoreQueryToken, nameof(ConsonantScore));
                VowelScore = GetTokenOrThrow(VowelScoreQueryToken, nameof(VowelScore));
                NoResponses = GetTokenOrThrow(NoResponsesQueryToken, nameof(NoResponses));
            }

            /// <summary>
            /// Used by TryCreate with tokens and values it has already checked.
            /// </summary>
            private QueryStringResult(Dictionary<string, string> tokens, Dictionary<Feature, float> values, int wordScore, int consonantScore, int vowelScore, int noResponseCount)
            {
                this.tokens = tokens;
                this.values = values;
                WordScore = wordScore;
                ConsonantScore = consonantScore;
                VowelScore = vowelScore;
                NoResponses = noResponseCount;
            }

            /// <summary>
            /// Both builders put an entry for every Feature member into values, so this lookup
            /// finds every defined feature.
            /// </summary>
            public float this[Feature feature] => values[feature];

            /// <summary>
            /// int.TryParse uses the current culture here.
            /// </summary>
            int GetTokenOrThrow(string token, string propertyName)
            {
                if (!tokens.TryGetValue(token, out var valueToken))
                {
                    throw new ArgumentException("Query string did not contain a value for " + propertyName, new KeyNotFoundException());
                }
                if (!int.TryParse(valueToken, out var value))
                {
                    throw new ArgumentException("Query string value for " + propertyName + " could not be parsed as an integer", new FormatException());
                }
                return value;
            }

            public int WordScore { get; }
            public int ConsonantScore { get; }

            public int VowelScore { get; }
            public int NoResponses { get; }
            public string Name
            {
                get
                {
                    bool GotName1 = tokens.TryGetValue(FirstNameQueryToken, out var name1);
                    bool GotName2 = tokens.TryGetValue(SecondNameQueryToken, out var name2);
                    // When both n1 and n2 are present they are joined by one space, so "A" and "B"
                    // give "A B". With only one, concatenating it with null yields that one alone.
                    // With neither, Name is null.
                    if (GotName1 && GotName2)
                    {
                        return name1 + " " + name2;
                    }
                    else if (GotName1 | GotName2)
                    {
                        return name1 + name2;
                    }

                    return null;
                }
            }

            /// <summary>
            /// An absent key gives null, while a key with an empty value gives the empty string.
            /// </summary>
            string GetValueOrNull(string token)
            {
                if (!tokens.ContainsKey(token))
                {
                    return null;
                }

                return tokens[token];
            }

            /// <summary>
            /// An absent key gives null. A present key runs parse, and any exception it throws goes
            /// to the caller.
            /// </summary>
            T? GetValueOrDefault<T>(string token, Func<string, T> parse) where T: struct
            {
                if (!tokens.TryGetValue(token, out var value))
                {
                    return null;
                }

                return parse(value);
            }

            public string Notes => GetValueOrNull(NotesQueryToken);

            /// <summary>
            /// DateTime.Parse uses the current culture, so the same date text can parse
            /// differently, or fail, under other culture settings.
            /// </summary>
            public DateTime? Date => GetValueOrDefault(DateQueryToken, DateTime.Parse);

            /// <summary>
            /// An absent key gives false. bool.Parse accepts "true" or "false" in any case, with
            /// surrounding spaces, and throws FormatException for anything else.
            /// </summary>
            public bool IsAided => GetValueOrDefault(IsAidedQueryToken, bool.Parse).GetValueOrDefault();

            /// <summary>
            /// The integer is cast without checking that it names an AudioCondition member, so "9"
            /// yields an undefined value.
            /// </summary>
            public AudioCondition? AudioCondition => GetValueOrDefault(AudioConditionQueryToken, s => (AudioCondition)int.Parse(s));
        }

        /// <summary>
        /// ArgumentException comes from parsing when a mandatory feature or a score is missing or
        /// malformed, and ArgumentOutOfRangeException comes from the constructor for a feature
        /// outside 0..1.
        /// </summary>
        public static SpeechPerceptionTest FromQueryString(string queryString, string name=null, string notes=null, bool? isAided=null, DateTime? date=null, AudioCondition? audioCondition = null)
        {
            if (queryString == null)
            {
                throw new ArgumentNullException(nameof(queryString));
            }

            return FromQueryString(new QueryStringResult(queryString), name, notes, isAided, date, audioCondition);
        }

        private static SpeechPerceptionTest FromQueryString(QueryStringResult parsedQueryString, string name = null, string notes = null, bool? isAided = null, DateTime? date = null, AudioCondition? audioCondition = null)
        {
            var wordScore = parsedQueryString.WordScore;
            var consonantScore = parsedQueryString.ConsonantScore;
            var vowelScore = parsedQueryString.VowelScore;
            var noResponses = parsedQueryString.NoResponses;

            // The indexer gives NaN for a missing Rhotacisation, which the constructor's SetValue
            // accepts.
            var allFeatures = SpeechPerceptionTest.AllFeatures.ToDictionary(arg => arg, arg => parsedQueryString[arg]);

            // An explicit argument wins over the query value, and only null falls back to the
            // query, so isAided: false really overrides an "a=true" token.
            var effectiveName = name ?? parsedQueryString.Name;
            var effectiveNotes = notes ?? parsedQueryString.Notes;
            var effectiveAudioCondition = audioCondition ?? parsedQueryString.AudioCondition;
            // With neither a date argument nor a d token, Date is default(DateTime).
            var effectiveDate = date ?? parsedQueryString.Date ?? default;
            var effectiveIsAided = isAided ?? parsedQueryString.IsAided;

            return new SpeechPerceptionTest(
                effectiveIsAided,
                effectiveName, effectiveDate, effectiveAudioCondition, vowelScore, consonantScore, wordScore, noResponses, effectiveNotes, allFeatures
            );
        }

        public static bool TryParse(string text, out SpeechPerceptionTest speechPerceptionTest)
        {
            // IsXml checks only the opening characters: an XML declaration with version and
            // encoding, or a root element whose first attribute is Name, which is the order
            // WriteXml writes. Leading whitespace defeats both tests.
            bool IsXml(string input) => input.StartsWith("<?xml version=\"1.0\" encoding") || input.StartsWith("<SpeechPerceptionTest Name=");
            // A loose substring test: "vo" is the Voicing key, and any text containing '&', '='
            // and "vo" goes on to TryCreate.
            bool IsQueryString(string input) => input.Contains("&") && input.Contains("=") && input.Contains("vo");

            // Null text throws ArgumentNullException rather than returning false.
            _ = text ?? throw new ArgumentNullException(nameof(text));

            // Text that looks like XML never falls through to the query path, even when the XML
            // fails to parse.
            if (IsXml(text))
            {
                // The input text properly includes the XML header
                return TryParseXml(text, out speechPerceptionTest);
            }

            // TryCreate checks only features and scores. The descriptive tokens are parsed in
            // FromQueryString, so a malformed date, aided flag or audio condition throws from here
            // instead of returning false, as does a repeated key inside TryCreate.
            if (IsQueryString(text) && QueryStringResult.TryCreate(text, out var queryStringResult))
            {
                speechPerceptionTest = FromQueryString(queryStringResult);
                return true;
            }

            speechPerceptionTest = null;
            return false;
        }

        /// <summary>
        /// A new HttpClient is made for the call and disposed when the fetch ends.
        /// </summary>
        public static async Task<SpeechPerceptionTest> FetchAsync(string text, Uri serviceBaseUri)
        {
            // Because this overload is async, argument exceptions from the other overload reach
            // the caller through the returned Task.
            using (var httpClient = new HttpClient { BaseAddress = serviceBaseUri ?? throw new ArgumentNullException(nameof(serviceBaseUri)) })
            {
                return await FetchAsync(text, httpClient);
            }
        }

        public static Task<SpeechPerceptionTest> FetchAsync(string text, HttpClient httpClient)
        {
            // This overload is not async, so these checks throw at the call itself, before any
            // Task exists.
            if (text == null)     throw new ArgumentNullException(nameof(text));
            if (text == string.Empty) throw new ArgumentException("Input text was empty", nameof(text));
            if (httpClient == null) throw new ArgumentNullException(nameof(httpClient));
            if (httpClient.BaseAddress == null) throw new ArgumentException("HttpClient must have a base URI which points to the root of the data service");


            async Task<SpeechPerceptionTest> FetchKeyAsync(string key)
            {
                // The relative path is resolved against BaseAddress by standard URI rules, so the
                // base path needs a trailing slash to keep its last segment.
                var response = await httpClient.GetAsync("api/spt/" + key);
                if (response.IsSuccessStatusCode)
                {
                    // Deserialization goes through the JSON constructor, so feature values are not
                    // range-checked on this path.
                    return JsonConvert.DeserializeObject<SpeechPerceptionTest>(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    // Any non-success status throws, and the response is handed to the exception.
                    throw new DORRAVELHttpRequestException(response);
                }
            }

            // When TryParseUrl accepts the text, the key is the last path segment with its
            // trailing slash removed; otherwise the whole text is used as the key.
            if (ObfuscatedUri.TryParseUrl(text, out var uri))
            {
                var key = uri.Segments.Last().TrimEnd('/');
                // A URL whose last segment is just "/", such as a bare host root, gives an empty
                // key and throws.
                if (string.IsNullOrEmpty(key)) throw new ArgumentException("Input text was a URI which did not have a valid SPT key", nameof(text));
                
                return FetchKeyAsync(key);
            }

            return FetchKeyAsync(text);
        }

        public static SpeechPerceptionTest FromXml(string text)
        {   
            try
            {
                // XmlSerializer wraps errors raised in ReadXml, such as a missing mandatory
                // feature, in InvalidOperationException, which the catch turns into
                // ArgumentException.
                var ser = new XmlSerializer(typeof(SpeechPerceptionTest));
                var reader = new StringReader(text);
                return (SpeechPerceptionTest)ser.Deserialize(reader);
            }
            catch (InvalidOperationException e)
            {
                throw new ArgumentException("The clipboard did not contain a valid application/spt+xml document", e);
            }
        }

        static bool TryParseXml(string text, out SpeechPerceptionTest speechPerceptionTest)
        {
            try
            {
                // The same deserialization as FromXml, but an InvalidOperationException becomes a
                // false result instead of an ArgumentException.
                var ser = new XmlSerializer(typeof(SpeechPerceptionTest));
                var reader = new StringReader(text);
                speechPerceptionTest = (SpeechPerceptionTest)ser.Deserialize(reader);
                return true;
            }
            catch (InvalidOperationException)
            {
                speechPerceptionTest = null;
                return false;
            }
        }


        public string ToXml()
        {
            var xmlSerializer = new XmlSerializer(typeof(SpeechPerceptionTest));
             using (var stream = new MemoryStream())
            {
                xmlSerializer.Serialize(stream, this);
                // The stream is rewound so the reader starts at the first byte; without this,
                // ReadToEnd would return an empty string.
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                   return reader.ReadToEnd();
                }
            }
        } 

        XmlSchema IXmlSerializable.GetSchema()
        {
            // No schema is supplied, so reading and writing depend only on ReadXml and WriteXml.
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException(nameof(reader));
            }

            // Attributes are read while the reader is still on the root element, before
            // ReadStartElement moves inside it. A missing Date or IsAided attribute makes
            // DateTime.Parse or bool.Parse throw, while a missing Name leaves Name null.
            Name = reader.GetAttribute(NameAttrName);
            // DateTime.Parse uses the current culture, and it also accepts the XML date-time form
            // that WriteXml writes.
            Date = DateTime.Parse(reader.GetAttribute(DateAttrName));
            IsAided = bool.Parse(reader.GetAttribute(IsAidedAttrName));
            var testAudioConditionString = reader.GetAttribute(AudioConditionAttrName);

            // An absent or empty attribute leaves TestAudioCondition null. A value is cast without
            // checking that it names a member.
            if (!string.IsNullOrEmpty(testAudioConditionString))
            {
                TestAudioCondition = (AudioCondition) int.Parse(testAudioConditionString);
            }

            reader.ReadStartElement();
            // Starts with every feature and crosses each one off as it is read, so the same set
            // catches a feature given twice and, after the loop, lists those never given.
            var missingValues = new HashSet<Feature>( Enum.GetValues(typeof(Feature)).Cast<Feature>());
            // The loop stops at the first node that is not an element, and child elements may come
            // in any order.
            while (reader.NodeType == XmlNodeType.Element)
            {
                switch (reader.Name)
                {
                    case ConsonantScoreTagName:
                        ConsonantScore = reader.ReadElementContentAsInt();
                        // This continue applies to the while loop, not the switch, so score
                        // elements skip the feature handling below. A repeated score element
                        // overwrites the earlier one.
                        continue;
                    case VowelScoreTagName:
                        VowelScore = reader.ReadElementContentAsInt();
                        continue;
                    case WordScoreTagName:
                        WordScore = reader.ReadElementContentAsInt();
                        continue;
                    case NoResponsesTagName:
                        NoResponses = reader.ReadElementContentAsInt();
                        continue;
                    case NotesTagName:
                        Notes = reader.ReadElementContentAsString();
                        continue;
                }

                // Element names are matched to Feature member names case-sensitively, and any
                // other name throws.
                if (!Enum.TryParse<Feature>(reader.Name, out var featureValue))
                {
                    throw new InvalidOperationException("Element " + reader.Name + " not recognised");
                }
                if (!missingValues.Contains(featureValue))
                {
                    throw new InvalidOperationException("Feature " + reader.Name + " was defined more than once");
                }
                else
                {
                    missingValues.Remove(featureValue);
                    // ReadElementContentAsFloat reads the XML number format, including "NaN", and
                    // SetValue then range-checks the value.
                    SetValue(featureValue, reader.ReadElementContentAsFloat());
                }
            }
            
            // Only Rhotacisation may be absent, and it is set to NaN; any other missing feature
            // throws.
            foreach (var missingFeature in missingValues)
            {
                if (IsMandatory(missingFeature))
                {
                    throw new InvalidOperationException("Some transmission features were not found");
                }
                SetValue(missingFeature, float.NaN);
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException(nameof(writer));
            }

            // Attributes must come before any child element, so the descriptive fields are written
            // first. WriteValue writes Date and IsAided in XML format, which ReadXml's
            // DateTime.Parse and bool.Parse read back.
            writer.WriteAttributeString(NameAttrName, Name);
            writer.WriteStartAttribute(DateAttrName);
            writer.WriteValue(Date);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute(IsAidedAttrName);
            writer.WriteValue(IsAided);
            writer.WriteEndAttribute();

            // An absent audio condition writes no attribute, which ReadXml reads back as null.
            if (TestAudioCondition.HasValue)
            {
                writer.WriteAttributeString(AudioConditionAttrName, ((int)TestAudioCondition).ToString());
            }

            // Every feature is written, including a NaN Rhotacisation, which formats as "NaN" and
            // reads back as NaN.
            foreach (var feature in Enum.GetValues(typeof(Feature)).Cast<Feature>())
            {
                // "F2" rounds to two decimals, so 0.456 is written as 0.46 and the value does not
                // round-trip exactly. The invariant culture matches what ReadXml parses.
                writer.WriteElementString(feature.ToString(), GetValue(feature).ToString("F2", CultureInfo.InvariantCulture));
            }
            // The scores use the current culture's integer format, and Notes comes last; ReadXml
            // accepts these elements in any order.
            writer.WriteElementString(VowelScoreTagName, VowelScore.ToString());
            writer.WriteElementString(ConsonantScoreTagName, ConsonantScore.ToString());
            writer.WriteElementString(WordScoreTagName, WordScore.ToString());
            writer.WriteElementString(NoResponsesTagName, NoResponses.ToString());
            writer.WriteElementString(NotesTagName, Notes);
        }

        /// <summary>
        /// The numbers are the slot indices in the packed byte form and set the order of
        /// AllFeatures, and the member names are the XML element names. The mandatory members must
        /// stay 0..12, with Rhotacisation after them, for FromBytes and ToBytes to index correctly.
        /// </summary>
        public enum Feature
        {
            Voicing =0,
            Nasality =1,
            Affrication =2,
            HFNoise =3,
            ConsonantPlace =4,
            Manner =5,
            ConsonantPlace2=6,
            Diphthongisation=7,
            VowelHeight=8,
            VowelPlace=9,
            VowelLength =10,
            VowelContour = 11,
            LipRounding = 12,
            Rhotacisation = 13
        }

        /// <summary>
        /// Stored as its integer in XML attributes and query strings, so renumbering a member
        /// changes how existing data reads.
        /// </summary>
        public enum AudioCondition
        {
            NormalAudio=0,
            NioshModeratePreset=1,
            SimulatedRockMusician=2,
            MonauralLeft = 3,
            MonauralRight = 4
        }
    }
}
