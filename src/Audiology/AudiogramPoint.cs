using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// Represents the Audiogram Point at a Frequency
    /// </summary>
    [DebuggerDisplay("Unmasked: {UnMaskedValue?.Level} dB Masked: {MaskedValue?.Level} dB @ {Frequency} Hz")]
    public class AudiogramPoint : IEquatable<AudiogramPoint>
    {
        /// <summary>
        /// Gets the Frequency (in Hz) 
        /// </summary>
        /// <summary>
        /// 以赫兹为单位的频率
        /// </summary>
        public int Frequency { get; }

        /// <summary>
        /// Gets the Frequency in String
        /// </summary>
        /// <summary>
        /// 获取频率值，以字符串形式表示
        /// </summary>
        public string Freq
        {
            get
            {
                // Formatted with the current culture's integer format each time it is read.
                return Frequency.ToString();
            }
        }

        /// <summary>
        /// Gets the Masked Audiogram Point Reading
        /// </summary>
        public MaskedThreshold MaskedValue { get; }

       

        /// <summary>
        /// Gets the Unmasked Auditory Threshold
        /// </summary>
        /// <summary>
        /// 获取未经遮蔽的听觉阈值
        /// </summary>
        public Threshold UnMaskedValue { get; }

        /// <summary>
        /// Returns Auditory Threshold of Preference
        /// </summary>
        /// <summary>
        /// 返回偏好的听觉阈值
        /// </summary>
        public Threshold GetPreferredThreshold(ThresholdPreference preference)
        {
            // The Prefer options fall back to the other kind when the preferred one is absent,
            // while the Only options return null instead.
            switch (preference)
            {
                case ThresholdPreference.PreferMasked:
                    return MaskedValue ?? UnMaskedValue;
                case ThresholdPreference.PreferUnmasked:
                    return UnMaskedValue ?? MaskedValue;
                case ThresholdPreference.OnlyMasked:
                    return MaskedValue;
                case ThresholdPreference.OnlyUnmasked:
                    return UnMaskedValue;
                default:
                    // An unknown preference value yields null, so GetPreferredPoints would then
                    // return no points.
                    return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramPoint class.
        /// </summary>
        /// <param name="frequency">The Frequency of Tone in Hz</param>
        /// <param name="maskedValue">The Masked Threshold</param>
        /// <param name="unmaskedValue">The Unmasked Threshold</param>
        /// <exception cref="ArgumentException">Throws if maskedValue and unmaskedValue are both null or if
        /// both maskedValue and unmaskedValue are same type</exception>
        /// <summary>
        /// 初始化Audiology.AudiogramPoint类的新实例。
        /// </summary>
        /// <param name="frequency">以赫兹为单位的音频频率</param>
        /// <param name="maskedValue">掩蔽阈值</param>
        /// <param name="unmaskedValue">未掩蔽的阈值</param>
        /// <exception cref="ArgumentException">如果maskedValue和unmaskedValue都为null，或者maskedValue和unmaskedValue都是相同类型，则抛出异常</exception>
        [JsonConstructor]
        private AudiogramPoint(int frequency, MaskedThreshold maskedValue = null, Threshold unmaskedValue = null)
        {
            // A point must carry at least one threshold; both may be present only if one is masked
            // and the other is not.
            if (maskedValue == null && unmaskedValue == null)
                throw new ArgumentException("Atleast One Value Masked or Unmasked needs to be not null");

            // both are same
            if (maskedValue != null && unmaskedValue != null &&
                    maskedValue.IsMasked == unmaskedValue.IsMasked)
            {
                throw new ArgumentException("Both Masked and unmasked values cannot be of same type");
            }

            // The declared parameter types alone are not trusted; the IsMasked flag of each value
            // must match its slot.
            if (maskedValue != null && !maskedValue.IsMasked)
            {
                throw new ArgumentException("Masked value should be of Kind MaskedThreshold");
            }

            if (unmaskedValue != null && unmaskedValue.IsMasked)
            {
                throw new ArgumentException("Unmasked value should be of Kind Threshold");
            }

            // The private constructor is the single validating path; every public constructor and
            // JSON reading go through it.
            this.Frequency = frequency;
            this.UnMaskedValue = unmaskedValue;
            this.MaskedValue = maskedValue;
        }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramPoint class.
        /// </summary>
        /// <param name="frequency">The Frequency of Tone in Hz</param>
        /// <param name="maskedThreshold">The masked AudiogramReading</param>
        /// <exception cref="ArgumentException">Thrown if maskedValue is null</exception>
        /// <summary>
        /// 初始化Audiology.AudiogramPoint类的新实例。
        /// </summary>
        /// <param name="frequency">以赫兹为单位的音频频率</param>
        /// <param name="maskedThreshold">掩蔽听觉阈值</param>
        /// <exception cref="ArgumentException">如果maskedThreshold为空，则抛出异常</exception>
        public AudiogramPoint(int frequency, MaskedThreshold maskedThreshold) :
        this(frequency, maskedThreshold, (Threshold)null)
        { }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramPoint class.
        /// </summary>
        /// <param name="frequency">The Frequency of Tone in Hz</param>
        /// <param name="unmaskedThreshold">The unmasked AudiogramReading</param>
        /// <exception cref="ArgumentException">Thrown if maskedValue is null</exception>
        /// <summary>
        /// 初始化Audiology.AudiogramPoint类的新实例。
        /// </summary>
        /// <param name="frequency">Tone的频率（赫兹）</param>
        /// <param name="unmaskedThreshold">未遮盖的AudiogramReading</param>
        /// <exception cref="ArgumentException">如果maskedValue为空，则抛出异常</exception>
        public AudiogramPoint(int frequency, Threshold unmaskedThreshold) :
        this(frequency, (MaskedThreshold)null, unmaskedThreshold)
        { }

        /// <summary>
        /// Initializes a new instance of the Audiology.AudiogramPoint class.
        /// </summary>
        /// <param name="frequency">The Frequency of Tone in Hz</param>
        /// <param name="unmaskedThreshold">The unmasked AudiogramReading</param>
        /// <param name="maskedThreshold">The masked AudiogramReading</param>
        /// <exception cref="ArgumentException">Throws if maskedValue and unmaskedValue are both null or if
        /// both maskedValue and unmaskedValue are same type</exception>
        /// <summary>
        /// 初始化Audiology.AudiogramPoint类的新实例。
        /// </summary>
        /// <param name="frequency">以赫兹为单位的音频频率</param>
        /// <param name="unmaskedThreshold">未遮罩的音频效果读数</param>
        /// <param name="maskedThreshold">遮罩音频效果读数</param>
        /// <exception cref="ArgumentException">如果maskedThreshold和unmaskedThreshold都为null，或者maskedThreshold和unmaskedThreshold属于相同类型，则抛出异常</exception>
        public AudiogramPoint(int frequency, Threshold unmaskedThreshold, MaskedThreshold maskedThreshold) :
            this(frequency, maskedThreshold, unmaskedThreshold)
        { }

        /// <summary>
        /// Threshold values are compared with ==, so the result depends on how those types define
        /// equality.
        /// </summary>
        public bool Equals(AudiogramPoint other)
        {
            if (other is null)
            {
                return false;
            }
            return this.Frequency == other.Frequency && this.MaskedValue == other.MaskedValue && this.UnMaskedValue == other.UnMaskedValue;
        }

        public override bool Equals(object obj)
        {
            var point = obj as AudiogramPoint;
            if (point is null)
            {
                return false;
            }
            return this.Equals(point);
        }

        public override int GetHashCode()
        {
            var hashCode = 123479514;
            hashCode = hashCode * -1521134295 + this.Frequency.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<MaskedThreshold>.Default.GetHashCode(this.MaskedValue);
            hashCode = hashCode * -1521134295 + EqualityComparer<Threshold>.Default.GetHashCode(this.UnMaskedValue);
            return hashCode;
        }

        /// <summary>
        /// Two null points are equal; a null and a non-null point are not.
        /// </summary>
        public static bool operator ==(AudiogramPoint first, AudiogramPoint second)
        {
            if (first is null)
            {
                return second is null;
            }
            if (second is null)
            {
                return false;
            }
            return first.Equals(second);
        }

        public static bool operator !=(AudiogramPoint first, AudiogramPoint second)
        {
            return !(first == second);
        }
    }
}
