using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Fitting
{
    /// <summary>
    /// Top node of the patch xml.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "patch")]
    [Serializable]
    [System.ComponentModel.DesignerCategory("code")]
    public class Tuneup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tuneup"/> class.
        /// </summary>
        public Tuneup()
        {
            // Starting from an empty list means a patch with no hearingData element still gives
            // HTLs and ICLs as empty dictionaries rather than failing on null.
            AudiologyData = Enumerable.Empty<AudioDataPoint>().ToList();
        }

        /// <summary>
        /// Gets or sets list of audiology data.
        /// </summary>
        [XmlArray("hearingData")]
        [XmlArrayItem("param")]
        public List<AudioDataPoint> AudiologyData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets hearing aid profiles information.
        /// </summary>
        [XmlElement("hearingAid")]
        public HearingAidData HearingAidInfo { get; set; }

        /// <summary>
        /// Gets or sets minimum version of ihearyou required to read tuneup.
        /// </summary>
        [XmlAttribute("minIHYversion")]
        public string MinSupportedIHYVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets name of person who is recipient of tuneup.
        /// </summary>
        [XmlAttribute("personName")]
        public string PersonName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets name of the session.
        /// </summary>
        [XmlAttribute("sessionType")]
        public string SessionType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets type of session.
        /// </summary>
        [JsonIgnore]
        public SessionTypeID TypeOfSession
        {
            get
            {
                SessionTypeID sessionTypeId;
                // Spaces are removed and case is ignored before parsing, so a stored name with
                // spaces can match an enum member written without them; an empty or unmatched name
                // gives Undefined.
                return !string.IsNullOrEmpty(SessionType) && Enum.TryParse(SessionType.Replace(" ", string.Empty), true, out sessionTypeId)
                    ? sessionTypeId
                    : SessionTypeID.Undefined;
            }
        }

        /// <summary>
        /// Gets or sets date and time when session was saved.
        /// </summary>
        [XmlAttribute("sessionDate")]
        public DateTime SessionSavedDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets value based whether session is created by DIY or not.
        /// </summary>
        [XmlAttribute("isDIY")]
        public bool IsDIY
        {
            get;
            set;
        }

        // Calculated properties

        /// <summary>
        /// Gets the minimum version of ihearyou required to read patch.
        /// </summary>
        [JsonIgnore]
        public Version MinimumSupportedIHYVersion
        {
            get
            {
                // new Version throws on a string that is not a dotted number such as "1.2", so a
                // malformed attribute makes this getter throw instead of returning null.
                return string.IsNullOrEmpty(MinSupportedIHYVersion)
                    ? null
                    : new Version(MinSupportedIHYVersion);
            }
        }

        /// <summary>
        /// Gets a dictionary of HTL frequencies and values.
        /// </summary>
        [JsonIgnore]
        public IDictionary<int, int> HTLs
        {
            get
            {
                // ToDictionary throws if two HTL points share a frequency, so the data must hold
                // at most one point per frequency for each type. Values are rounded, so 42.5
                // becomes 42 under the default banker's rounding.
                return AudiologyData
                    .Where(arg => arg.DataType == HearingDataTypeID.HTL)
                    .ToDictionary(arg => arg.FrequencyHz, arg => (int)Math.Round(arg.Value));
            }
        }

        /// <summary>
        /// Gets a dictionary of ICL frequencies and values.
        /// </summary>
        [JsonIgnore]
        public IDictionary<int, int> ICLs
        {
            get
            {
                return AudiologyData
                    .Where(arg => arg.DataType == HearingDataTypeID.ICL)
                    .ToDictionary(arg => arg.FrequencyHz, arg => (int)Math.Round(arg.Value));
            }
        }

        /// <summary>
        /// Gets the scope of tuneup.
        /// </summary>
        [JsonIgnore]
        public Ear? Scope
        {
            get
            {
                // Null means either no hearing aid data or no programs at all; either case fails
                // validation further down.
                if (HearingAidInfo == null || !HearingAidInfo.Programs.Any())
                {
                    return null;
                }

                // A single ear is returned only when every program names the same ear as the
                // first; mixing ears also gives null.
                return HearingAidInfo.Programs.Any() && HearingAidInfo.Programs.Any(arg => arg.ProfileEar != HearingAidInfo.Programs.First().ProfileEar)
                        ? (Ear?)null
                        : HearingAidInfo.Programs.First().ProfileEar;
            }
        }

        /// <summary>
        /// Performs validation of data.
        /// </summary>
        /// <param name="appVersion">Version of ihearyou application currently running.</param>
        /// <param name="returnException">When validation fails it will contain a validation error otherwise it will be null.</param>
        /// <returns>True is file is valid otherwise false.</returns>
        public bool IsDataValid(Version appVersion, out InvalidTuneupException returnException)
        {
            // The checks run in a fixed order and stop at the first failure, so only one error is
            // ever reported and each later check may rely on the earlier ones passing.
            if (appVersion == null)
            {
                throw new ArgumentNullException("appVersion");
            }

            if (MinimumSupportedIHYVersion != null)
            {
                // Only major and minor are compared, so a minimum of 2.3.9 still accepts an app at
                // 2.3.0, while 3.0 rejects 2.9.
                if (MinimumSupportedIHYVersion.Major > appVersion.Major
                    || (MinimumSupportedIHYVersion.Major == appVersion.Major && MinimumSupportedIHYVersion.Minor > appVersion.Minor))
                {
                    returnException = new InvalidTuneupException(string.Format("This application does not support selected tuneup. Please use atleast {0} version of IHearYou.", MinimumSupportedIHYVersion), "MinimumSupportedIHYVersion");
                    return false;
                }
            }

            if (string.IsNullOrEmpty(PersonName))
            {
                returnException = new InvalidTuneupException("File is missing person name.", "PersonName");
                return false;
            }

            if (HearingAidInfo == null)
            {
                returnException = new InvalidTuneupException("No hearing aid info available in file.", "HearingAidInfo");
                return false;
            }

            // Scope is null both for an empty program list and for programs on different ears, so
            // this one check rejects both.
            if (Scope == null)
            {
                returnException = new InvalidTuneupException("File does not have any information about Ear.", "Scope");
                return false;
            }

            // Profile number 0 must be present; it is treated as the default program.
            if (!HearingAidInfo.Programs.Any(arg => arg.ProfileNumber == 0))
            {
                returnException = new InvalidTuneupException("File missing default program.", "ProfileNumber");
                return false;
            }

            // Comparing the count with the distinct count finds repeats: programs numbered 0, 1, 1
            // give 3 against 2.
            if (HearingAidInfo.Programs.Count() != HearingAidInfo.Programs.Select(c => c.ProfileNumber).Distinct().Count())
            {
                returnException = new InvalidTuneupException("File contains duplicate program definition.", "ProfileNumber");
                return false;
            }

            // This has to come before the count check below, which reads AdroParams without a null
            // test.
            if (HearingAidInfo.Programs.Any(arg => arg.AdroParams == null))
            {
                returnException = new InvalidTuneupException("File missing fitting parameters.", "AdroParams");
                return false;
            }

            // Each of the five curves needs at least 10 points, and a single short curve in any
            // program rejects the whole file. Null curve lists are not checked here and would
            // throw.
            const int minimumCasParametersRequired = 10;
            if (HearingAidInfo.Programs.Any(arg => arg.AdroParams.AudibilityTargets.Count < minimumCasParametersRequired
                                                   || arg.AdroParams.MaximumGains.Count < minimumCasParametersRequired
                                                   || arg.AdroParams.MaximumOutputLimits.Count < minimumCasParametersRequired
                                                   || arg.AdroParams.MinimumGains.Count < minimumCasParametersRequired
                                                   || arg.AdroParams.ComfortTargets.Count < minimumCasParametersRequired))
            {
                returnException = new InvalidTuneupException("File missing fitting parameters.", "AdroParams");
                return false;
            }
            
            returnException = null;
            return true;
        }
    }
    
    /// <summary>
    /// Represents an exception when tuneup is not valid.
    /// </summary>
    public class InvalidTuneupException : ArgumentException
    {
        /// <summary>
        /// Gets error message which caused this exception.
        /// </summary>
        public string ErrorMessage { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidTuneupException"/> class, with an error message to describe issue with tuneup.
        /// </summary>
        ///  <param name="message">Displayable Error message.</param>
        ///  <param name="paramName">parameter name.</param>
        public InvalidTuneupException(string message, string paramName)
            : base(message, paramName)
        {
            // ErrorMessage keeps the text as passed in, while Message from ArgumentException also
            // appends the parameter name.
            this.ErrorMessage = message;
        }
    }
}
