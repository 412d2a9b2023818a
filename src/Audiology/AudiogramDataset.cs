using System;
using System.Collections.Generic;
using System.Linq;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// A Dataset for an Audiogram Test containing Meta Information
    /// </summary>
    public class AudiogramDataset
    {
        /// <summary>
        /// The Information about data represented in this Dataset
        /// </summary>
        public AudiogramMetadata Metadata { get; }

        /// <summary>
        /// Non-Pure tone Speech Understanding Tests Records
        /// These are result from the Speech Understanding
        /// for at least one of the ears
        /// </summary>
        public IEnumerable<ABTestRecord> ABTestRecords { get; }

        /// <summary>
        /// Enumeration of Audiograms, mostly for Left and Right Ear or
        /// both AdTransducer and BcTransducer for both Left and Right Ear
        /// </summary>
        public IEnumerable<Audiogram> Audiograms { get; }

        /// <summary>
        /// Constructs a collection of Audiograms and Associated Non-PureTone Tests
        /// </summary>
        /// <param name="audiograms">Collection of Audiograms</param>
        /// <param name="aBTestRecords">Collection Of Non-Puretone Tests</param>
        /// <param name="metaData">Information about the data in this Dataset</param>
        /// <exception cref="ArgumentNullException">If [audiogram] or [aBTestResults] is null</exception>
        /// <exception cref="ArgumentException">If Multiple Audiograms for an Ear are detected for same Transducer</exception>
        public AudiogramDataset(
            IReadOnlyCollection<Audiogram> audiograms,
            IReadOnlyCollection<ABTestRecord> aBTestRecords,
            AudiogramMetadata metaData)
        {
            // Either collection may be empty; only null is rejected.
            if (audiograms == null)
                throw new ArgumentNullException("Audiograms cannot be null");

            // At most one audiogram per ear and transducer pair; a second left-ear audiogram with
            // the same transducer throws.
            if (audiograms
                    .GroupBy(arg => (arg.Ear, arg.TransducerUsed))
                    .Any(arg => arg.Skip(1).Any()))
            {
                throw new ArgumentException("One Ear should not have Multiple Audiograms for same Transducer");
            }

            if (aBTestRecords == null)
                throw new ArgumentNullException("ABTestRecords cannot be null");

            // Records clash only when ear, test type, transducer and aided state all match, so
            // aided and unaided records of one test may coexist.
            if (aBTestRecords
                    .GroupBy(arg => (arg.Ear, arg.TestType, arg.TransducerUsed, arg.IsAided))
                    .Any(arg => arg.Skip(1).Any()))
            {
                throw new ArgumentException(
                       "One Ear should not have Multiple Test Records of same Test Type, Transducer and for Aided");
            }

            this.Audiograms = audiograms;
            this.ABTestRecords = aBTestRecords;
            // Metadata is a struct and is stored without any checks.
            this.Metadata = metaData;
        }
    }
}
