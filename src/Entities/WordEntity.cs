/*
 * Holds one dictionary word with its study progress and has two ways to persist it: DataContract
 * serialization of the DataMember properties, and a comma-separated line from ToString that
 * CreateEntityFromString reads back. The two forms carry different fields: only the line keeps
 * IsInTheWordBook and RememberLevel, only the contract keeps Chinese, Soundmark and UnitIndex, and
 * neither keeps RememberStatus. Only RememberStatus and RememberLevel raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace EbbinghausWord.Entities
{
    /// <summary>
    /// 单词实体
    /// </summary>
    [DataContract]
    public class WordEntity : INotifyPropertyChanged 
    {
        /// <summary>
        /// 英文
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string English { get; set; }

        /// <summary>
        /// 音标
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Soundmark { get; set; }

        /// <summary>
        /// 中文
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Chinese { get; set; }

        /// <summary>
        /// 单元索引
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int UnitIndex { get; set; }

        /// <summary>
        /// 记忆状态
        /// </summary>
        [IgnoreDataMember]
        public RememberStatus RememberStatus
        {
            get
            {
                return _rememberStatus;
            }
            set
            {
                _rememberStatus = value;
                // Raised after the field is stored, even when the new value equals the old one.
                NotifyChanged("RememberStatus");
            }
        }

        private RememberStatus _rememberStatus;

        /// <summary>
        /// 记忆程度（对应艾宾浩斯点）
        /// </summary>
        [IgnoreDataMember]
        public int RememberLevel
        {
            get
            {
                return _rememberLevel;
            }
            set
            {
                _rememberLevel = value;
                NotifyChanged("RememberLevel");
            }
        }

        //记忆程度
        private int _rememberLevel;

        /// <summary>
        /// 开始记忆的时间
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime StartRemeberingDateTime { get; set; }

        /// <summary>
        /// 是否已录入单词本中
        /// </summary>
        [IgnoreDataMember]
        public bool IsInTheWordBook { get; set; }

        /// <summary>
        /// 单词记住计数
        /// </summary>
        [DataMember(EmitDefaultValue=false)]
        public int RememberCounter { get; set; }

        /// <summary>
        /// 单词未记住计数
        /// </summary>
        [DataMember(EmitDefaultValue=false)]
        public int NotRememberCounter { get; set; }

        //生成单词随机顺序（仅在初始化时使用）
        [IgnoreDataMember]
        public string OrderRandom
        {
            // A fresh GUID on every read, so sorting by this key shuffles words, and two reads of
            // one word differ.
            get
            {
                return Guid.NewGuid().ToString();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        /// <summary>
        /// 转换为字符串格式（分隔符：","）
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Field order is English, 1 or 0 for IsInTheWordBook, level, start time, remembered
            // count, not-remembered count, e.g. "apple,1,3,<date>,5,2"; the date is written in the
            // current culture's format, so it must be read back under the same culture.
            return string.Format("{0},{1},{2},{3},{4},{5}", this.English, this.IsInTheWordBook ? 1 : 0,
                this.RememberLevel, this.StartRemeberingDateTime, RememberCounter, this.NotRememberCounter);
        }

        /// <summary>
        /// 由字符串生成WordEntity
        /// </summary>
        public static WordEntity CreateEntityFromString(string str)
        {
            // Needs at least six parts in ToString's order: fewer throw IndexOutOfRangeException,
            // and bad numbers or dates throw FormatException; only English is trimmed, and only
            // "1" means in the word book.
            var data = str.Split(',');
            return new WordEntity()
            {
                English = data[0].Trim(),
                IsInTheWordBook = data[1] == "1",
                RememberLevel = int.Parse(data[2]),
                StartRemeberingDateTime = DateTime.Parse(data[3]),
                RememberCounter = int.Parse(data[4]),
                NotRememberCounter = int.Parse(data[5])
            };
        }
    }
}
