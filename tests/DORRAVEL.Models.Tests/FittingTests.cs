/*
 * Checks the fitting models: Tuneup is read from patch XML and validated against an app version,
 * tube ids are built from family and size and decoded back, and fitting data points keep value
 * equality and Json output. The string builders assemble patches from one program template, so
 * each validation case differs from a valid patch only by what it adds or leaves out.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DORRAVEL.Models.Fitting;
using DynamicHearing.Eulear.EulearApi.PropertyItems.PropertyItemIds.CAS;
using Newtonsoft.Json;
using Xunit;

namespace DORRAVEL.Models.Tests
{
    public class FittingTests
    {
        /// <summary>
        /// Each curve has points at 500 Hz steps with values 1.5, 2.5 and so on, so its first point
        /// is 500 Hz and 1.5.
        /// </summary>
        private static string Curve(string name, int points) =>
            $"<{name}>" + string.Concat(Enumerable.Range(1, points).Select(i => $"<param frequencyHz=\"{i * 500}\" value=\"{i}.5\" />")) + $"</{name}>";

        /// <summary>
        /// minimumGainPoints lets one curve fall short of the ten points the other curves hold, and
        /// withAdro false drops the fitting curves altogether. Every program gets one Volume
        /// setting of 3.
        /// </summary>
        private static string Program(int memory, int ear, string situation, int minimumGainPoints = 10, bool withAdro = true) =>
            $"<profile memory=\"{memory}\" ear=\"{ear}\" situation=\"{situation}\">"
            + (withAdro
                ? "<adroParams>" + Curve("MaximumOutputLimits", 10) + Curve("ComfortTargets", 10) + Curve("AudibilityTargets", 10)
                  + Curve("MaximumGains", 10) + Curve("MinimumGains", minimumGainPoints) + "</adroParams>"
                : "")
            + "<moduleParams><param datatype=\"Volume\" value=\"3\" /></moduleParams></profile>";

        /// <summary>
        /// Programs are wrapped in a hearing aid with serial 10200001, model 162 and one
        /// StartupDelay global setting.
        /// </summary>
        private static string HearingAid(params string[] programs) =>
            "<hearingAid serialNum=\"10200001\" modelNum=\"162\">" + string.Concat(programs)
            + "<globalData><param datatype=\"StartupDelay\" value=\"2\" /></globalData></hearingAid>";

        private static Tuneup Read(string attributes, string hearingAid)
        {
            // Every patch carries the same two HTLs and one ICL; only the attributes and the
            // hearing-aid section change from test to test.
            var xml = $"<?xml version=\"1.0\" encoding=\"utf-8\"?><patch {attributes} sessionDate=\"2026-11-02T10:30:00\" isDIY=\"false\">"
                + "<hearingData><param hearingDataType=\"HTL\" frequencyHz=\"1000\" value=\"34.6\" /><param hearingDataType=\"HTL\" frequencyHz=\"2000\" value=\"50\" />"
                + "<param hearingDataType=\"ICL\" frequencyHz=\"1000\" value=\"95\" /></hearingData>" + hearingAid + "</patch>";
            return (Tuneup)new XmlSerializer(typeof(Tuneup)).Deserialize(new StringReader(xml));
        }

        /// <summary>
        /// Attributes that pass the person, session and version checks.
        /// </summary>
        private const string Valid = "personName=\"Ada Okonkwo\" sessionType=\"Fine Tune\" minIHYversion=\"2.1.5\"";

        [Fact]
        public void Tuneup_ReadsAndValidatesAPatch()
        {
            // All three programs use ear 1, which gives a Right scope. "Background Noise" with a
            // space maps to BackgroundNoise, and the unknown situation Karaoke reads as Custom.
            var tuneup = Read(Valid, HearingAid(Program(0, 1, "everyday"), Program(1, 1, "Background Noise"), Program(2, 1, "Karaoke")));

            Assert.Equal("Ada Okonkwo", tuneup.PersonName);
            Assert.Equal(SessionTypeID.FineTune, tuneup.TypeOfSession);
            Assert.Equal(Ear.Right, tuneup.Scope);
            Assert.Equal(new Version(2, 1, 5), tuneup.MinimumSupportedIHYVersion);
            // The HTL of 34.6 at 1000 Hz comes back as 35, and the ICL is kept out of the HTLs, so
            // two HTLs remain.
            Assert.Equal(35, tuneup.HTLs[1000]);
            Assert.Equal(2, tuneup.HTLs.Count);
            Assert.Equal(95, Assert.Single(tuneup.ICLs).Value);
            // Model 162 resolves to the LOF marketing model.
            Assert.Equal(Device.MarketingModel.LOF, tuneup.HearingAidInfo.MarketingModel);
            Assert.Equal(new[] { ProgramCode.Everyday, ProgramCode.BackgroundNoise, ProgramCode.Custom }, tuneup.HearingAidInfo.Programs.Select(p => p.ProgramCode));
            Assert.Equal(3, tuneup.HearingAidInfo.Programs[0].ProfileData.Single().Value);
            Assert.Equal("StartupDelay", tuneup.HearingAidInfo.GlobalData.Single().DataKey);

            // Only major and minor of the minimum version count.
            Assert.True(tuneup.IsDataValid(new Version(2, 1), out var error));
            Assert.Null(error);
            // App version 2.0.9 is below the 2.1 minimum and fails, and a null version throws
            // instead of returning false.
            Assert.False(tuneup.IsDataValid(new Version(2, 0, 9), out _));
            Assert.Throws<ArgumentNullException>(() => tuneup.IsDataValid(null, out _));

            // The CAS items come out in a fixed order, not the XML order, and MinimumGains maps to
            // MinGains_dB; the last item, the output limits, keeps all ten points.
            var cas = tuneup.HearingAidInfo.Programs[0].CasParameters.ToList();
            Assert.Equal(new[] { CasPropertyItemIds.AudibilityTargets_dBSPL, CasPropertyItemIds.ComfortTargets_dBSPL, CasPropertyItemIds.MaximumGains_dB, CasPropertyItemIds.MinGains_dB, CasPropertyItemIds.MaximumOutputLimits_dBSPL }, cas.Select(c => c.Id));
            var first = cas[0].Points.First();
            Assert.Equal(500, first.X);
            Assert.Equal(1.5m, first.Y);
            Assert.Equal(10, cas[4].Points.Count());
        }

        /// <summary>
        /// Each patch also holds every fault that is checked after its own, so the first check
        /// that fails is the one reported.
        /// </summary>
        [Theory]
        [InlineData("version", "MinimumSupportedIHYVersion", "This application does not support selected tuneup. Please use atleast 3.0 version of IHearYou.")]
        [InlineData("person", "PersonName", "File is missing person name.")]
        [InlineData("hearingAid", "HearingAidInfo", "No hearing aid info available in file.")]
        [InlineData("noPrograms", "Scope", "File does not have any information about Ear.")]
        [InlineData("mixedEars", "Scope", "File does not have any information about Ear.")]
        [InlineData("noDefault", "ProfileNumber", "File missing default program.")]
        [InlineData("duplicate", "ProfileNumber", "File contains duplicate program definition.")]
        [InlineData("noAdro", "AdroParams", "File missing fitting parameters.")]
        [InlineData("shortCurve", "AdroParams", "File missing fitting parameters.")]
        public void Tuneup_IsDataValidReportsTheFirstFailure(string fault, string paramName, string message)
        {
            // shortCurve has nine minimum-gain points instead of ten, and noAdro has no fitting
            // curves at all.
            var shortCurve = Program(1, 1, "Music", minimumGainPoints: 9);
            var noAdro = Program(0, 1, "Everyday", withAdro: false);
            // Worked example: in "noDefault" both programs use memory 1, so there is no memory 0.
            // In "duplicate" the short-curve program appears twice, with the curveless program as
            // the memory 0 default.
            var tuneup = fault switch
            {
                "version" => Read("minIHYversion=\"3.0\"", ""),
                "person" => Read("personName=\"\"", ""),
                "hearingAid" => Read(Valid, ""),
                "noPrograms" => Read(Valid, HearingAid()),
                "mixedEars" => Read(Valid, HearingAid(Program(1, 0, "Music"), Program(1, 1, "Music", withAdro: false))),
                "noDefault" => Read(Valid, HearingAid(Program(1, 1, "Music"), Program(1, 1, "Music", withAdro: false))),
                "duplicate" => Read(Valid, HearingAid(noAdro, shortCurve, shortCurve)),
                "noAdro" => Read(Valid, HearingAid(noAdro, shortCurve)),
                _ => Read(Valid, HearingAid(Program(0, 1, "Everyday"), shortCurve)),
            };

            // App version 2.9 fails only against the 3.0 minimum of the version case, and error
            // names the parameter and message of the first check that fails.
            Assert.False(tuneup.IsDataValid(new Version(2, 9), out var error));
            Assert.Equal(paramName, error.ParamName);
            Assert.Equal(message, error.ErrorMessage);
        }

        [Fact]
        public void Tube_IdIsBuiltFromFamilyAndSizeAndDecodedBack()
        {
            // Worked example: family HF with size 3 gives id 32 and the label HF3, and decoding 32
            // gives an equal tube.
            var tube = new Tube(TubeFamily.HF, TubeSize.Size3);

            Assert.Equal(32, tube.TubeId);
            Assert.Equal("HF3", tube.ToString());
            Assert.Equal(tube, new Tube(tube.TubeId));
        }

        [Fact]
        public void Tube_RefusesAnInvalidSizeOrNegativeId()
        {
            // Family N has no size 0, so building that pair throws NotSupportedException, and a
            // negative id is out of range.
            Assert.False(TubeFamily.N.IsTubeSizeValid(TubeSize.Size0));
            Assert.Throws<NotSupportedException>(() => new Tube(TubeFamily.N, TubeSize.Size0));
            Assert.Throws<ArgumentOutOfRangeException>(() => new Tube(-1));
        }

        [Theory]
        [InlineData(0, TubeFamily.Earhook_old, TubeSize.Size0)]
        [InlineData(28, TubeFamily.B, TubeSize.Size3)]
        [InlineData(29, TubeFamily.HF, TubeSize.Size0)]
        [InlineData(100, TubeFamily.Unknown, TubeSize.Unknown)]
        public void Tube_DecodesAnId(int id, TubeFamily family, TubeSize size)
        {
            // Id 0 decodes to Earhook_old size 0, 28 to B size 3 and 29 to HF size 0, while 100
            // gives Unknown for both parts instead of throwing.
            var tube = new Tube(id);

            Assert.Equal(family, tube.Family);
            Assert.Equal(size, tube.Size);
        }

        [Fact]
        public void Tube_LabelPutsTheNumberBeforeOrAfterTheFamily()
        {
            // Family M puts the number first, P puts it after, and Earhook with size 0 shows no
            // number.
            Assert.Equal("1M", new Tube(TubeFamily.M, TubeSize.Size1).ToString());
            Assert.Equal("P2", new Tube(TubeFamily.P, TubeSize.Size2).ToString());
            Assert.Equal("Earhook", new Tube(TubeFamily.Earhook, TubeSize.Size0).ToString());
        }

        [Fact]
        public void FittingPostModel_WritesTheGlobalKeyByName()
        {
            // The global key is written by its enum name rather than a number, and the value 2 is
            // written as 2.0; a null point list is refused.
            var post = new FittingPostModel { GlobalData = new GlobalDataPoints(new[] { new EulearKeyValueDataPoint(GlobalEulearKey.StartupDelay, 2) }) };

            Assert.Contains("{\"EulearDataPointKey\":\"StartupDelay\",\"Value\":2.0}", JsonConvert.SerializeObject(post));
            Assert.Throws<ArgumentNullException>(() => new GlobalDataPoints(null));
        }

        [Fact]
        public void DataPoints_CompareByValue()
        {
            // Two NaN values still compare equal and hash alike. A different key or a missing key
            // breaks equality, and comparing with null gives false.
            var volume = new KeyValueDataPoint { DataKey = "Volume", Value = double.NaN };
            var sameVolume = new KeyValueDataPoint { DataKey = "Volume", Value = double.NaN };
            Assert.True(volume == sameVolume);
            Assert.Equal(volume.GetHashCode(), sameVolume.GetHashCode());
            Assert.False(volume == new KeyValueDataPoint { DataKey = "Bass", Value = double.NaN });
            Assert.False(volume.Equals(new KeyValueDataPoint { Value = double.NaN }));
            Assert.False(volume == null);

            var point = new FrequencyValuePoint { FrequencyHz = 1000, Value = 1.0m };
            // The decimals 1.0 and 1.00 are equal and hash alike even though their scales differ.
            var samePoint = new FrequencyValuePoint { FrequencyHz = 1000, Value = 1.00m };
            Assert.True(point == samePoint);
            Assert.Equal(point.GetHashCode(), samePoint.GetHashCode());
            Assert.True(point != new FrequencyValuePoint { FrequencyHz = 2000, Value = 1.0m });

            // EulearKeyValueDataPoint compares by key as well as by value.
            Assert.True(new EulearKeyValueDataPoint(GlobalEulearKey.TuneAlertLevel, 1) != new EulearKeyValueDataPoint(GlobalEulearKey.StartupDelay, 1));
        }

        [Fact]
        public void AudioDataPoint_DataTypeTakesPartInEquality()
        {
            // The same frequency and value with a different data type make the points unequal.
            var htl = new AudioDataPoint { DataType = HearingDataTypeID.HTL, FrequencyHz = 1000, Value = 40 };
            var icl = new AudioDataPoint { DataType = HearingDataTypeID.ICL, FrequencyHz = 1000, Value = 40 };

            Assert.NotEqual(htl, icl);
            Assert.True(htl != icl);
        }
    }
}
