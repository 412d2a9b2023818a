using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace DORRAVEL.Models.Audiology
{
    /// <summary>
    /// <para>Represents a list of speech understanding Test Results for an ear as defined in ISO 8253. </para>
    /// <para>The Ear property describes the ear this test record is detailing.</para> 
    /// <para>The IsAided property here means whether the test record is for a hearing aid wearer, in which case the Ear value must be Better, Worse or Unknown. Usually this property indicates the condition of observation, the Ear describes the ear of the person who is observed.</para>
    /// </summary>
    /// 
    /// <summary>
    /// <para>表示ISO 8253中定义的一只耳朵的言语理解测试结果列表</para>
    /// <para>@ABTestRecord 测试中涉及的耳朵 </para> 
    /// <para>IsAided 助听器佩戴者，状态必须是 Better, Worse or Unknown, 通常，这个属性表明了观察时的状态，耳朵描述的是谁被观察</para>
    /// </summary>
    [DebuggerDisplay("{TestType} For {Ear} Aided:{IsAided} Using {TransducerUsed}")]
    public class ABTestRecord
    {
        /// <summary>
        /// Gets the Ear for This Test Record
        /// </summary>
        /// <summary>
        /// 获取Ear对于此测试记录 
        /// </summary>
        public Ear Ear { get; }

        /// <summary>
        /// Gets the TestType for This Test Record
        /// </summary>
        /// <summary>
        /// 获取此测试记录的测试类型
        /// </summary>
        public ABTestType TestType { get; }

        /// <summary>
        /// Trues if Test was performed while when a Hearing Aid was Delivering an Acoustic Signal to a Person else False
        /// </summary>
        /// <summary>
        /// 在助听器向用户输出声音的同时执行测试的话为否则为false
        /// </summary>
        public bool IsAided { get; }

        /// <summary>
        /// Gets the Transducer used to Perform the Test
        /// </summary>
        /// <summary>
        /// 获取用于执行测试的传感器
        /// </summary>
        public Transducer TransducerUsed { get; }

        /// <summary>
        /// Gets an Enumeration containing the Test Results
        /// </summary>
        /// <summary>
        /// 获取包含测试结果的枚举
        /// </summary>
        public IEnumerable<ABTestResult> Results { get; }

        /// <summary>
        /// Initializes a new Instance of ABTestRecord for a step or adaptive Speech Understanding Test
        /// </summary>
        /// <param name="testType">The TestType the Record is for, should be [SelectionMade],[SelectionMade]</param>
        /// <param name="ear">The Ear, that is being tested</param>
        /// <param name="transducerUsed">The Transducer used to perform the test</param>
        /// <param name="isAided">Whether the Person being Tested was using a Hearing Aid when performing the test</param>
        /// <param name="results">The A/B pair Test Results compiled in a list ordered by [OrderByAscending]Intensity</param>
        /// <summary>
        /// 初始化一个新的ABTestRecord实例，用于步进或自适应言语理解测试。
        /// </summary>
        /// <param name="testType">测试类型，应为[选择完成],[选择完成]</param>
        /// <param name="ear">被测试的耳朵</param>
        /// <param name="transducerUsed">用于进行测试的传感器</param>
        /// <param name="isAided">被测试人员是否在执行测试时使用助听器</param>
        /// <param name="results">将AB对测试结果按[升序]强度排序后放置在一个列表中</param>
        /// <exception cref="ArgumentNullException">Throws ArgumentNullException if the [results] is Null</exception>
        /// <exception cref="ArgumentException">Throws ArgumentException if the [results] is empty</exception>
        /// <summary>
        /// 如果[results]为null，则抛出ArgumentNullException异常
        /// </summary>
        /// <exception cref="ArgumentException">
        /// 异常描述
        /// 如果[results]为空，则抛出ArgumentException异常
        /// </exception>
        public ABTestRecord(ABTestType testType, Ear ear, Transducer transducerUsed, bool isAided,
             IReadOnlyCollection<ABTestResult> results)
        {
            // A record must hold at least one result; null and empty are both rejected.
            if (results == null)
                throw new ArgumentNullException(nameof(results));

            if (results.Count < 1)
                throw new ArgumentException("Test Results in ABTestRecord cannot be empty");

            // Results are kept as the caller's collection, not copied, so later changes to it show
            // through here.
            this.TestType = testType;
            this.TransducerUsed = transducerUsed;
            this.Ear = ear;
            this.IsAided = isAided;
            this.Results = results;
        }
    }
}
