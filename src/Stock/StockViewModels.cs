/*
 * Defines plain view models for stock screens, with no behaviour of their own. They cover detailed
 * hearing aid event logs, log images, calibration sets with per-bin values, per-ear program
 * profiles, Incus unit test records and a report of Incus units passed per person and day.
 */
using System;
using System.Collections.Generic;

namespace DORRAVEL.Models.Stock
{
    public class HearingAidDetailedLogs
    {
        /// <summary>
        /// Each record's Details is a HearingAidLogViewModel, so each record's EventType is that
        /// class's name.
        /// </summary>
        public EventRecord<HearingAidLogViewModel>[] Result { get; set; }
    }

    public class HearingAidImageViewModel
    {
        public int LogID { get; set; }
        public int ImageID { get; set; }
        public byte[] ImageData { get; set; }
    }

    public class CalibrationViewModel
    {
        public int CalibrationSetID { get; set; }
        public int TubeID { get; set; }
        public int OutputReference { get; set; }
        public int GainReference { get; set; }
        public int TelecoilSensitivity { get; set; }
        public int MicDelay { get; set; }
        public int MicSensitivity { get; set; }
        /// <summary>
        /// One entry per bin, each with an output calibration value and a gain calibration value.
        /// </summary>
        public IEnumerable<CalibrationDataViewModel> Data { get; set; }
    }

    public class CalibrationDataViewModel
    {
        public int Bin { get; set; }
        public int OutputCal { get; set; }
        public int GainCal { get; set; }
    }

    public class ProfileViewModel
    {
        public int SessionID { get; set; }
        /// <summary>
        /// Ear is a plain integer here, unlike the Ear type used in the fitting models.
        /// </summary>
        public int Ear { get; set; }
        public int Memory { get; set; }
        public int? LogMinutes { get; set; }
        public int? LogVolumeAverage { get; set; }
        public string LabelDescription { get; set; }
        public IEnumerable<ProfileDataViewModel> Data { get; set; }
    }

    public class ProfileDataViewModel
    {
        public int? FrequencyHz { get; set; }
        public double Value { get; set; }
        public string DataType { get; set; }
        public string Abbreviation { get; set; }
    }

    public class IncusViewModel
    {
        public int IncusUnitID { get; set; }
        public string IncusMACAddress { get; set; }
        public string IncusSerialNumber { get; set; }

        public bool? PassFail { get; set; }
        public string UnitTestComment { get; set; }
        public DateTime? UnitTestDate { get; set; }
        public string UnitTesterName { get; set; }
    }

    public class PassedIncusReportViewModel
    {
        public string Name { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// Per-day counts for the person given by Name.
        /// </summary>
        public IEnumerable<PersonsPassedIncusPerDay> Details { get; set; }
    }

    public class PersonsPassedIncusPerDay
    {
        /// <summary>
        /// The date is split into year, month and day integers rather than held as a DateTime.
        /// </summary>
        public IncusDateModel Date { get; set; }
        public int Count { get; set; }
    }

    public class IncusDateModel
    {
        public int Year { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
    }
}
