/*
 * Holds one calibration record as seven values given once at construction: three measurement
 * tables keyed by int, two calibration tables keyed by double, an IAnsiTestResult and a test-box
 * identifier. The constructor stores each reference as given, with no null or content checks.
 * Every property simply returns its stored reference, so nothing here copies or recomputes data.
 */
using System.Collections.Generic;

namespace DORRAVEL.Models.Device.Calibration
{
    /// <summary>
    /// Model class for calibration
    /// </summary>
    public class CalibrationModel
    {
        /// <summary>
        /// The readonly fields fix which objects this instance refers to. Changes that other
        /// holders make to those objects still show through the properties.
        /// </summary>
        private readonly IReadOnlyDictionary<int, double> outputMeasurement;
        private readonly IReadOnlyDictionary<int, double> gainMeasurement;
        private readonly IReadOnlyDictionary<int, double> rearMicGainMeasurement;
        /// <summary>
        /// These two are typed as IDictionary rather than IReadOnlyDictionary, so callers can add,
        /// change or remove entries through FrontInputCalibration and OutputCalibration. Any such
        /// change is seen by every later reader of this instance.
        /// </summary>
        private readonly IDictionary<double, int> frontInputCalibration;
        private readonly IDictionary<double, int> outputCalibration;
        private readonly IAnsiTestResult ansiTestResult;
        private readonly string testBoxIdentifier;

        /// <summary>
        ///  Intializes a new instance of <see cref="CalibrationModel"/>
        /// </summary>
        public CalibrationModel(IReadOnlyDictionary<int, double> outputMeasurement, IReadOnlyDictionary<int, double> gainMeasurement, IReadOnlyDictionary<int, double> rearMicGainMeasurement, IDictionary<double, int> frontInputCalibration, IDictionary<double, int> outputCalibration, IAnsiTestResult ansiTestResult, string testBoxIdentifier)
        {
            // Any argument may be null; a null here only surfaces when a caller uses the matching
            // property.
            this.outputMeasurement = outputMeasurement;
            this.gainMeasurement = gainMeasurement;
            this.rearMicGainMeasurement = rearMicGainMeasurement;
            this.frontInputCalibration = frontInputCalibration;
            this.outputCalibration = outputCalibration;
            this.ansiTestResult = ansiTestResult;
            this.testBoxIdentifier = testBoxIdentifier;
        }

        /// <summary>
        /// Output Measurement
        /// </summary>
        public IReadOnlyDictionary<int, double> OutputMeasurement
        {
            get { return outputMeasurement; }
        }
        /// <summary>
        /// GainMeasurement
        /// </summary>
        public IReadOnlyDictionary<int, double> GainMeasurement
        {
            get { return gainMeasurement; }
        }

        /// <summary>
        /// RearMicGainMeasurement
        /// </summary>
        public IReadOnlyDictionary<int, double> RearMicGainMeasurement
        {
            get { return rearMicGainMeasurement; }
        }
        /// <summary>
        /// FrontInputCalibration
        /// </summary>
        public IDictionary<double, int> FrontInputCalibration
        {
            get { return frontInputCalibration; }
        }

        /// <summary>
        /// OutputCalibration
        /// </summary>
        public IDictionary<double, int> OutputCalibration
        {
            get { return outputCalibration; }
        }

        /// <summary>
        /// AnsiTestResult
        /// </summary>
        public IAnsiTestResult AnsiTestResult
        {
            get { return ansiTestResult; }
        }

        /// <summary>
        /// TestBoxIdentifier
        /// </summary>
        public string TestBoxIdentifier
        {
            get { return testBoxIdentifier; }
        }
    }
}
