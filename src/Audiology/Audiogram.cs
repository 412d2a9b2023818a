using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;


namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Represents a Auditory Threhsold Test as described in ISO 8253
    /// </summary>
    /// <summary>
    /// 表示ISO 8253中描述的听觉检测阈值试验
    /// </summary>
    [DebuggerDisplay("Transducer: {TransducerUsed} Ear: {Ear}")]
    public class Audiogram
    {
        /// <summary>
        /// Gets the Transducer Used to take Readings
        /// </summary>
        /// <summary>
        /// 获取用于记录读数的传感器
        /// </summary>
        public Transducer TransducerUsed { get; }

        /// <summary>
        /// Get the Test Points, even tones may not be in order
        /// </summary>
        /// <summary>
        /// 获取测试点，即使音调可能不按顺序排列
        /// </summary>
        public IEnumerable<AudiogramPoint> Points { get; }
        
        /// <summary>
        /// Gets only Auditory Threshold of Preference
        /// </summary>
        /// <summary>
        /// 仅获取偏好的听觉阈值
        /// </summary>
        public IEnumerable<AudiogramPoint> GetPreferredPoints(ThresholdPreference preference)
        {
            // Drops points that have no threshold of the requested kind, so OnlyMasked may return
            // fewer points than Points.
            return Points.Where(arg => arg.GetPreferredThreshold(preference) != null);
        }

        /// <summary>
        /// Gets the Ear which was tested in this Audiogram
        /// </summary>
        /// <summary>
        /// 获取本次听力图测试的耳朵
        /// </summary>
        public Ear Ear { get; }

        /// <summary>
        /// Initializes a new instance of the Audiology.Audiogram class.
        /// </summary>
        /// <param name="points">The list of <see cref="Audiology.AudiogramPoint"/> readings</param>
        /// <param name="transducerUsed">The <see cref="Audiology.Transducer"/> used to perform the readings</param>
        /// <param name="ear">The <see cref="Audiology.Ear"/> that was tested</param>
        /// <summary>
        /// 初始化Audiology.Audiogram类的新实例。
        /// </summary>
        /// <param name="points">要读取的 <see cref="Audiology.AudiogramPoint"/> 列表</param>
        /// <param name="transducerUsed">用于执行读数的 <see cref="Audiology.Transducer"/></param>
        /// <param name="ear">被测试的 <see cref="Audiology.Ear"/></param>
        public Audiogram(
            IReadOnlyCollection<AudiogramPoint> points, Transducer transducerUsed, Ear ear)
        {
            // Points may be empty; only null and repeated frequencies are rejected.
            if (points == null)
                throw new ArgumentNullException("Audiogram Points cannot be null");

            // Each frequency may appear once; for example two points at 1000 Hz make the count of
            // distinct frequencies one less than the point count.
            if (points.Select(arg => arg.Frequency).Distinct().Count() != points.Count)
                throw new ArgumentException("Audiogram Points must be unique for each frquency");

            this.TransducerUsed = transducerUsed;
            this.Points = points;
            this.Ear = ear;
        }

        /// <summary>
        /// Performs (re)Creation of Audiogram with a different
        /// [Transducer] value but with same AudiogramPoints;
        /// </summary>
        /// <param name="transducer">The new Transducer to update to</param>
        /// <exception cref="InvalidOperationException">Thrown
        /// if attempt is made to update From [AdTransducers]
        /// to [BcTransducers] or vice versa
        /// </exception>
        /// <summary>
        /// 使用相同的AudiogramPoints，以不同的[Transducer]值执行Audiogram的（重新）创建。
        /// </summary>
        /// <param name="transducer">要更新到的新传感器</param>
        /// <exception cref="InvalidOperationException">当尝试从[AdTransducers]更新到[BcTransducers]或反之时引发异常。</exception>
        public Audiogram CreateAudiogramForTransducer(Transducer transducer)
        {
            // Switching between air and bone conduction is refused because the thresholds belong
            // to one conduction path.
            bool fromBone = this.TransducerUsed.IsBoneConduction() && transducer.IsAirConduction();
            bool toBone = this.TransducerUsed.IsAirConduction() && transducer.IsBoneConduction();
            if (fromBone || toBone)
            {
                throw new InvalidOperationException(
                    $"Cannot Update Transducer from current Transducer{TransducerUsed} to new Transducer{transducer}");
            }

            // The same transducer returns this instance unchanged; otherwise the points are copied
            // into a new list and revalidated.
            return this.TransducerUsed == transducer ? this
                    : new Audiogram(Points.ToList(), transducer, this.Ear);


        }
    }
}
