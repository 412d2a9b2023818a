using System;
using System.Diagnostics;
using System.Text;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// <para>Represents a homogeneous pair of Intensity and Score as specified in ISO 8253 (i.e. scores are percentages)</para>
    /// </summary>
    /// <summary>
    /// <para>根据ISO 8253标准中的规定，表示一对具有均匀分布的强度和分数（即分数以百分比表示）</para>
    /// </summary>
    [DebuggerDisplay("{ScorePercent}% at {Intensity}dB")]
    public struct ABTestResult : IEquatable<ABTestResult>
    {
        /// <summary>
        /// <para>The Intensity(in dB) at which the Score was recorded</para>
        /// </summary>
        /// <summary>
        /// 记录分数的强度（以分贝为单位）（以分贝为单位）
        /// </summary>
        public int Intensity { get; }

        /// <summary>
        /// <para>The Speech Recognition Score in Percentage at the given Intensity</para>
        /// </summary>
        /// <summary>
        /// 给定强度下语音识别得分（以百分比表示）
        /// </summary>
        public double ScorePercent { get; }

        /// <summary>
        /// <para>Specifies whether this Point is Actual or Calculated</para>
        /// </summary>
        /// <summary>
        /// 判断该点是实际值还是计算值
        /// </summary>
        public bool IsCalculated { get; }

        /// <summary>
        /// <para>Specifies whether this is a Masked Result</para>
        /// </summary>
        public bool IsMasked { get; }

        /// <summary>
        /// Initializes a new instance of the Audiology.ABTestResult struct.
        /// </summary>
        /// <param name="intensity">The Intensity of Signal in dB Units at which the Score was recorded</param>
        /// <param name="scorePercent">The Speech Recognition Score at the given Intensity</param>
        /// <param name="isCalculated">Specifies whether this is an Actual Ear Response or Interpolated/Extraploated value</param>
        /// <param name="isMasked">True if this is an Result obtained with Rotation Due Masking</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the percentage describing the Score is not in the range 0-100</exception>
        /// <summary>
        /// 初始化Audiology.ABTestResult结构的新实例。
        /// </summary>
        /// <param name="intensity">以分贝为单位的信号强度，在该强度下记录得分</param>
        /// <param name="scorePercent">给定强度下的语音识别分数</param>
        /// <param name="isCalculated">指定这是实际的耳朵响应还是插值/外推值</param>
        /// <param name="isMasked">如果是旋转遮罩时获得的结果，则为真</param>
        /// <exception cref="ArgumentOutOfRangeException">如果描述得分的百分比不在0-100范围内，则引发异常</exception>
        [JsonConstructor]
        public ABTestResult(int intensity, double scorePercent, bool isCalculated, bool isMasked)
        {
            // Only the score is range checked; intensity may be any int, including negative
            // values.
            if (scorePercent < 0 || scorePercent > 100)
                throw new ArgumentOutOfRangeException(
                    $"Current Percentage Value{scorePercent} Not Acceptable, Range Should always be 0-100");

            // Bounds are inclusive, so 0 and 100 are both accepted.
            Intensity = intensity;
            ScorePercent = scorePercent;
            IsCalculated = isCalculated;
            IsMasked = isMasked;
        }

        /// <summary>
        /// Initializes a new instance of the Audiology.ABTestResult struct.
        /// </summary>
        /// <param name="intensity">The Intensity of Signal in dB Units at which the Score was recorded</param>
        /// <param name="scorePercent">The Speech Recognition Score at the given Intensity</param>
        /// <param name="isCalculated">Specifies whether this is an Actual Ear Response or Interpolated/Extraploated value</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the percentage describing the Score is not in the range 0-100</exception>
        /// <summary>
        /// 初始化Audiology.ABTestResult结构的新实例。
        /// </summary>
        /// <param name="intensity">以分贝为单位的信号强度，在该强度下记录得分</param>
        /// <param name="scorePercent">给定强度下的语音识别分数</param>
        /// <param name="isCalculated">指定这是实际的耳朵响应还是插值/外推值</param>
        /// <exception cref="ArgumentOutOfRangeException">如果描述得分的百分比不在0-100范围内，则引发异常</exception>
        [Obsolete("Please use the constructor that has a [IsMasked] parameter.")]
        public ABTestResult(int intensity, double scorePercent, bool isCalculated) :
            this(intensity, scorePercent, isCalculated, false)
        {
        }

        /// <summary>
        /// Returns True if this Point has the equal Intensity and Score to [Other] point
        /// </summary>
        /// <param name="other">The Point to compare against</param>
        /// <summary>
        /// 如果此点的强度和得分与[其他]点相同，则返回True
        /// </summary>
        /// <param name="other">要比较的点</param>
        public bool Equals(ABTestResult other)
        {
            // All four fields must match, including the calculated and masked flags, not just
            // intensity and score.
            return this.Intensity == other.Intensity && this.ScorePercent == other.ScorePercent && this.IsCalculated == other.IsCalculated && this.IsMasked == other.IsMasked;
        }

        /// <summary>
        /// Returns True if this Point has the equal Intensity and Score to [Other] point
        /// </summary>
        /// <param name="obj">The Point to compare against</param>
        /// <summary>
        /// 如果此点的强度和得分与[其他]点相同，则返回True
        /// </summary>
        /// <param name="obj">要比较的点</param>
        public override bool Equals(object obj)
        {
            // Boxed values of any other type, and null, compare unequal.
            if (obj is ABTestResult)
            {
                return this.Equals((ABTestResult)obj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Combines the same four fields used by Equals, so equal results hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 515583141;
            hashCode = hashCode * -1521134295 + this.Intensity.GetHashCode();
            hashCode = hashCode * -1521134295 + this.ScorePercent.GetHashCode();
            hashCode = hashCode * -1521134295 + this.IsCalculated.GetHashCode();
            hashCode = hashCode * -1521134295 + this.IsMasked.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(ABTestResult firstResult, ABTestResult lastResult)
        {
            return firstResult.Equals(lastResult);
        }

        public static bool operator !=(ABTestResult firstResult, ABTestResult lastResult)
        {
            return !firstResult.Equals(lastResult);
        }

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder($"[AB score {ScorePercent}% at {Intensity}dB");
            // Example: a calculated masked score of 80 at 40 dB prints as "[AB score 80% at 40dB
            // (calculated) (masked)]".
            if (IsCalculated)
            {
                stringBuilder.Append(" (calculated)");
            }
            if (IsMasked)
            {
                stringBuilder.Append(" (masked)");
            }
            return stringBuilder.Append(']').ToString();
        }
    }
}
