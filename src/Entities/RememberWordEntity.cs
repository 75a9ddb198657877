using System;
using System.Runtime.Serialization;

namespace EbbinghausWord.Entities
{
    /// <summary>
    /// 词典中的记忆单词类
    /// </summary>
    [DataContract]
    public class RememberWordEntity
    {
        /// <summary>
        /// 已记忆单词
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string English { get; set; }

        /// <summary>
        /// 上一次记忆时间
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime LastRememberDate { get; set; }

        /// <summary>
        /// 当前记忆程度
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int RememberLevel { get; set; }
    }
}
