namespace DORRAVEL.Models.Fitting
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using DynamicHearing.Eulear.EulearApi.PropertyItems;
    using DynamicHearing.Eulear.EulearApi.PropertyItems.PropertyItemIds.CAS;
    using DynamicHearing.Eulear.Utilities;
    using Newtonsoft.Json; 

    /// <summary>
    /// Represents about active audiology profile.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    [System.Diagnostics.DebuggerDisplay("{ProfileEar}-{ProfileNumber}:{ProgramCode}")]
    public class HearingAidProfile
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HearingAidProfile"/> class.
        /// </summary>
        public HearingAidProfile()
        {
            // An empty list stands in for a missing moduleParams element, so readers of
            // ProfileData do not need a null check.
            ProfileData = Enumerable.Empty<KeyValueDataPoint>().ToList();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets an adro parameters defined for this profile.
        /// </summary>
        [XmlElement("adroParams")]
        public AdroParameters AdroParams
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets all data parameters except adro parameters.
        /// </summary>
        [XmlArray("moduleParams")]
        [XmlArrayItem("param", IsNullable = false)]
        public List<KeyValueDataPoint> ProfileData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets profile number.
        /// </summary>
        [XmlAttribute("memory")]
        public int ProfileNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ear on which this profile is to be fitted.
        /// </summary>
        [XmlAttribute("ear")]
        public int Ear
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets profile name.
        /// </summary>
        [XmlAttribute("situation")]
        public string ProfileName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a program code.
        /// </summary>
        [JsonIgnore]
        public ProgramCode ProgramCode
        {
            get
            {
                ProgramCode programCode;
                // Names are matched the same way as session types: spaces removed and case
                // ignored. Any unmatched or empty name is treated as Custom.
                return !string.IsNullOrEmpty(ProfileName) && Enum.TryParse(ProfileName.Replace(" ", string.Empty), true, out programCode)
                    ? programCode
                    : ProgramCode.Custom;
            }
        }

        /// <summary>
        /// Gets an ear on which this profile is to be fitted.
        /// </summary>
        [JsonIgnore]
        public Ear ProfileEar
        {
            get
            {
                // The raw integer is cast without a range check, so an undefined ear value gives
                // an enum value with no named member.
                return (Ear)Ear;
            }
        }

        /// <summary>
        /// Gets an object collection of cas parameter values.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<PointsPropertyItem> CasParameters
        {
            get
            {
                // With no AdroParams the sequence is empty instead of failing. Because this is an
                // iterator, the check runs only when enumeration starts.
                if (AdroParams == null)
                {
                    yield break;
                }

                // Every curve list is read without a null check, so a null list throws during
                // enumeration, not when the property is read.
                yield return new PointsPropertyItem(CasPropertyItemIds.AudibilityTargets_dBSPL, AdroParams.AudibilityTargets.Select(arg => arg.As2DPoint()));
                yield return new PointsPropertyItem(CasPropertyItemIds.ComfortTargets_dBSPL, AdroParams.ComfortTargets.Select(arg => arg.As2DPoint()));
                yield return new PointsPropertyItem(CasPropertyItemIds.MaximumGains_dB, AdroParams.MaximumGains.Select(arg => arg.As2DPoint()));
                yield return new PointsPropertyItem(CasPropertyItemIds.MinGains_dB, AdroParams.MinimumGains.Select(arg => arg.As2DPoint()));
                yield return new PointsPropertyItem(CasPropertyItemIds.MaximumOutputLimits_dBSPL, AdroParams.MaximumOutputLimits.Select(arg => arg.As2DPoint()));
            }
        }

        #endregion
    }
}
