/*
 * Checks the audiology models. Audiograms pick thresholds by a preference and can be relabelled
 * for another air transducer. Points and datasets refuse duplicates, and masked thresholds compare
 * by masking level. Names and people compare by value, datasets and names survive a Json round
 * trip, and word-test post models are built from metadata and responses and split again. The
 * shared points, metadata and record builder give every test the same input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORRAVEL.Models.Audiology;
using Newtonsoft.Json;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class AudiologyTests
    {
        /// <summary>
        /// Three points give the preference checks what they need: 500 Hz holds an unmasked 30 and
        /// a masked 35, 1000 Hz holds only an unmasked 40, and 2000 Hz holds only a masked 55.
        /// </summary>
        private static readonly AudiogramPoint[] Points =
        {
            new AudiogramPoint(500, new Threshold(30, false), new MaskedThreshold(35, 60, false)),
            new AudiogramPoint(1000, new Threshold(40, true)),
            new AudiogramPoint(2000, new MaskedThreshold(55, false)),
        };

        private static readonly AudiogramMetadata Metadata = new AudiogramMetadata(
            new Person(Name.FromSingleName("Okonkwo"), 7), new Person(Name.FromTwoPartName("Bo", "Lind"), 2), new DateTime(2026, 11, 2), "Clinic 4", true, "calm");

        /// <summary>
        /// Each call builds a new but equal record, so two calls with the same flag count as
        /// duplicates in a dataset.
        /// </summary>
        private static ABTestRecord Record(bool isAided) =>
            new ABTestRecord(ABTestType.WR, Ear.Left, Transducer.AirHeadphones, isAided, new[] { new ABTestResult(40, 80, false, true) });

        [Fact]
        public void Audiogram_PreferredThresholdsAndTransducerChange()
        {
            var audiogram = new Audiogram(Points, Transducer.AirHeadphones, Ear.Left);

            // Worked example: PreferMasked takes 35 at 500 Hz and falls back to the unmasked 40 at
            // 1000 Hz, while PreferUnmasked takes 30 at 500 Hz and falls back to the masked 55 at
            // 2000 Hz.
            Assert.Equal(new[] { 35, 40, 55 }, audiogram.GetPreferredPoints(ThresholdPreference.PreferMasked).Select(p => p.GetPreferredThreshold(ThresholdPreference.PreferMasked).Level));
            Assert.Equal(new[] { 30, 40, 55 }, audiogram.GetPreferredPoints(ThresholdPreference.PreferUnmasked).Select(p => p.GetPreferredThreshold(ThresholdPreference.PreferUnmasked).Level));
            // The Only preferences drop any point that lacks that kind of threshold, so 2000 Hz
            // goes under OnlyUnmasked and 1000 Hz goes under OnlyMasked.
            Assert.Equal(new[] { 500, 1000 }, audiogram.GetPreferredPoints(ThresholdPreference.OnlyUnmasked).Select(p => p.Frequency));
            Assert.Equal(new[] { 500, 2000 }, audiogram.GetPreferredPoints(ThresholdPreference.OnlyMasked).Select(p => p.Frequency));

            // Asking for the transducer already in use returns the same instance. Another air
            // transducer gives a copy with equal points, and changing between bone and air in
            // either direction throws.
            Assert.Same(audiogram, audiogram.CreateAudiogramForTransducer(Transducer.AirHeadphones));
            var inserts = audiogram.CreateAudiogramForTransducer(Transducer.AirInsertProbes);
            Assert.Equal(Transducer.AirInsertProbes, inserts.TransducerUsed);
            Assert.Equal(Points, inserts.Points);
            Assert.Throws<InvalidOperationException>(() => audiogram.CreateAudiogramForTransducer(Transducer.BoneTransducer));
            Assert.Throws<InvalidOperationException>(() => new Audiogram(Points, Transducer.BoneTransducer, Ear.Left).CreateAudiogramForTransducer(Transducer.UnknownAir));
        }

        [Fact]
        public void Audiogram_RefusesARepeatedFrequencyOrNullPoints()
        {
            // Two points at 1000 Hz are refused even though their levels differ.
            Assert.Throws<ArgumentException>(() => new Audiogram(new[] { Points[1], new AudiogramPoint(1000, new Threshold(45, false)) }, Transducer.AirHeadphones, Ear.Right));
            Assert.Throws<ArgumentNullException>(() => new Audiogram(null, Transducer.AirHeadphones, Ear.Right));
        }

        [Fact]
        public void AudiogramPoint_RefusesNoThresholdOrTwoOfOneKind()
        {
            var masked = new MaskedThreshold(40, false);
            // A point may hold at most one threshold of each kind and needs at least one. A masked
            // threshold passed through the plain Threshold parameter is refused as well.
            Assert.Throws<ArgumentException>(() => new AudiogramPoint(1000, masked, new MaskedThreshold(45, false)));
            Assert.Throws<ArgumentException>(() => new AudiogramPoint(1000, (Threshold)masked));
            Assert.Throws<ArgumentException>(() => new AudiogramPoint(1000, (Threshold)null));
            // A score of 100.5 is out of range for an AB test result.
            Assert.Throws<ArgumentOutOfRangeException>(() => new ABTestResult(40, 100.5, false, false));
        }

        [Fact]
        public void MaskedThreshold_MaskingLevelCountsThroughAThresholdReference()
        {
            // The static type is Threshold, yet equality and list lookup still tell masking level
            // 60 from 50.
            Threshold masked = new MaskedThreshold(35, 60, false);

            Assert.False(masked == new MaskedThreshold(35, 50, false));
            Assert.DoesNotContain(masked, new List<Threshold> { new MaskedThreshold(35, 50, false) });
            Assert.Contains(masked, new List<Threshold> { new MaskedThreshold(35, 60, false) });
        }

        [Fact]
        public void AudiogramDataset_RoundTripsThroughJson()
        {
            var dataset = new AudiogramDataset(
                new[] { new Audiogram(Points, Transducer.AirHeadphones, Ear.Left), new Audiogram(Points, Transducer.BoneTransducer, Ear.Left) },
                new[] { Record(true), Record(false) }, Metadata);

            // Newtonsoft round trip: readBack is rebuilt only from the serialized text, so each
            // field checked below must survive serialization.
            var readBack = JsonConvert.DeserializeObject<AudiogramDataset>(JsonConvert.SerializeObject(dataset));

            Assert.Equal(Points, readBack.Audiograms.First().Points);
            Assert.Equal(Transducer.BoneTransducer, readBack.Audiograms.Last().TransducerUsed);
            Assert.Equal(dataset.ABTestRecords.Select(r => r.IsAided), readBack.ABTestRecords.Select(r => r.IsAided));
            Assert.Equal(new ABTestResult(40, 80, false, true), readBack.ABTestRecords.First().Results.Single());
            Assert.Equal(Metadata.Subject, readBack.Metadata.Subject);
            Assert.Equal(Metadata.Clinician, readBack.Metadata.Clinician);
            Assert.Equal(Metadata.Date, readBack.Metadata.Date);
            Assert.True(readBack.Metadata.PerformedByDorravel);
            Assert.Equal("calm", readBack.Metadata.Comment);
        }

        [Fact]
        public void AudiogramDataset_RefusesDuplicateAudiogramsAndRecords()
        {
            var audiogram = new Audiogram(Points, Transducer.AirHeadphones, Ear.Left);
            // Relabelling to the same transducer returns the same audiogram, so that pair is a
            // duplicate. Two Record(true) calls give equal records. An AB test record with no
            // results is refused.
            Assert.Throws<ArgumentException>(() => new AudiogramDataset(new[] { audiogram, audiogram.CreateAudiogramForTransducer(Transducer.AirHeadphones) }, new ABTestRecord[0], Metadata));
            Assert.Throws<ArgumentException>(() => new AudiogramDataset(new[] { audiogram }, new[] { Record(true), Record(true) }, Metadata));
            Assert.Throws<ArgumentException>(() => new ABTestRecord(ABTestType.SRT, Ear.Left, Transducer.AirHeadphones, false, new ABTestResult[0]));
        }

        [Fact]
        public void Name_FullNameAndPersonEquality()
        {
            // With a null last name, FullName is the first name alone with no trailing space. A
            // single name fills FullName and leaves FirstName empty rather than null.
            Assert.Equal("Ada Okonkwo", Name.FromTwoPartName("Ada", "Okonkwo").FullName);
            Assert.Equal("Ada", Name.FromTwoPartName("Ada", null).FullName);
            Assert.Equal("Okonkwo", Name.FromSingleName("Okonkwo").FullName);
            Assert.Equal("", Name.FromSingleName("Okonkwo").FirstName);

            var person = new Person(Name.FromTwoPartName("Ada", "Okonkwo"), 7);
            // Equal names with an equal number make equal people with equal hashes; changing only
            // the number, from 7 to 8, makes them differ.
            Assert.True(person == new Person(Name.FromTwoPartName("Ada", "Okonkwo"), 7));
            Assert.Equal(person.GetHashCode(), new Person(Name.FromTwoPartName("Ada", "Okonkwo"), 7).GetHashCode());
            Assert.True(person != new Person(Name.FromTwoPartName("Ada", "Okonkwo"), 8));
        }

        [Fact]
        public void Name_LastNameIsTheStoredLastOrOnlyName()
        {
            // With a null first name, LastName is still the stored last name.
            Assert.Equal("Tally", Name.FromTwoPartName(null, "Tally").LastName);
            Assert.NotEqual(Name.FromSingleName("Okonkwo"), Name.FromSingleName("Adebayo"));
        }

        [Fact]
        public void Name_EqualNamesHashAlike()
        {
            var original = Name.FromSingleName("Okonkwo");
            var readBack = JsonConvert.DeserializeObject<Name>(JsonConvert.SerializeObject(original));

            // The read-back name must be found in a hash set holding the original, which needs
            // both equal values and equal hash codes.
            Assert.Contains(readBack, new HashSet<Name> { original });
        }

        [Fact]
        public void WordTestPostModel_IsBuiltFromMetadataAndResponsesAndSplitAgain()
        {
            var metadata = new WordTestMetadata { ListIndex = 9, FirstName = "Ada", LastName = "Okonkwo", PostalCode = " ", AudioConditionID = 2, IsAided = true, ClientDate = new DateTime(2026, 11, 2, 9, 0, 0) };
            var responses = new WordTestResponses { Responses = new[] { "ship", "", "NONE" }, WordTestDurationSec = 95 };

            // Worked example: list index 9 becomes list id 110, the first and last names are
            // joined with a space, and a postal code of only whitespace is stored as the
            // placeholder text.
            var post = WordTestPostModel.FromSeparateModels(metadata, responses, "https://results.example/wr/1", 40);

            Assert.Equal(110, post.ListID);
            Assert.Equal("Ada Okonkwo", post.PersonFullName);
            Assert.Equal("[not supplied]", post.UserData.PostalCode);
            var back = post.GetMetadata("en", "v1");
            Assert.Equal(9, back.ListIndex);
            Assert.Equal(metadata.ClientDate, back.ClientDate);
            Assert.Equal("en", back.Language);
            Assert.Equal(responses.Responses, post.GetResponses().Responses);
            Assert.Equal(TimeSpan.FromSeconds(95), post.GetResponses().Duration);

            // A list index of 0 gives no user data, while default metadata with no index set is
            // refused.
            Assert.Null(WordTestPostModel.FromSeparateModels(new WordTestMetadata { ListIndex = 0 }, responses, null, 0).UserData);
            Assert.Throws<ArgumentException>(() => WordTestPostModel.FromSeparateModels(new WordTestMetadata(), responses, null, 0));
        }

        [Theory]
        [InlineData(9, 110)]
        [InlineData(null, null)]
        public void TestListConfiguration_ListIdFromIndex(int? index, int? id)
        {
            var configuration = new TestListConfiguration { ListIndex = index };

            // The same 9 to 110 mapping holds here, and a null index gives a null id and an
            // invalid list.
            Assert.Equal(id, configuration.ListId);
            Assert.Equal(index != null, configuration.IsValidList);
        }
    }
}
