/*
 * Holds the app's fixed settings, assigned once in the static constructor before any member is
 * first read: word counts for initial loading and queue sizing, names of data files and a voice
 * folder, a score ceiling, and two parallel ten-item tables indexed by a word's remembering level.
 * The properties hand out the same List instances, so a caller that edits one changes it for every
 * reader.
 */
using System;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    /// <summary>
    /// Every field is static readonly, so values can only be set here in the static constructor,
    /// not changed later at runtime.
    /// </summary>
    public static class SystemConfig
    {
        //单词初始化最小数量
        private static readonly int _initWordCount;

        //最小单词队列大小
        private static readonly int _minQueueWordCount;

        //增益单词队列大小
        private static readonly int _increaseQueueWordCount;

        //用户单词本
        private static readonly string _userWorkBookFileName;

        //备份文件
        private static readonly string _backupFileName;

        //单词队列文件
        private static readonly string _queueFileName;

        //配置文件
        private static readonly string _userConfigFileName;

        //艾宾浩斯记忆点（以已记住单词为基准的时间间隔）
        private static readonly List<TimeSpan> _forgetTimePoint;

        //语音文件夹
        private static readonly string _voiceFilePath;

        //分数文件
        private static readonly string _scoreFileName;

        //各记忆程度的得分权重（与艾宾浩斯记忆点一一对应）
        private static readonly List<double> _scoreRatio;

        //满分
        private static readonly int _totalScore;


        public static string BackupFileName
        {
            get
            {
                return _backupFileName;
            }
        }

        public static string UserWordkBookFileName
        {
            get
            {
                return _userWorkBookFileName;
            }
        }

        /// <summary>
        /// Returns the shared list itself, not a copy; adding or removing items would also shift
        /// the level indexes that ScoreRatio relies on.
        /// </summary>
        public static List<TimeSpan> ForgetTimePoint
        {
            get
            {
                return _forgetTimePoint;
            }
        }

        //单词初始化最小数量
        public static int InitWordCount
        {
            get
            {
                return _initWordCount;
            }
        }

        //最小单词队列大小
        public static int MinQueueWordCount
        {
            get
            {
                return _minQueueWordCount;
            }
        }

        //增益单词队列大小
        public static int IncreaseQueueWordCount
        {
            get
            {
                return _increaseQueueWordCount;
            }
        }
        
        public static string QueueFileName
        {
            get
            {
                return _queueFileName;
            }
        }

        public static string UserConfigFileName
        {
            get
            {
                return _userConfigFileName;
            }
        }

        public static string VoiceFilePath
        {
            get
            {
                return _voiceFilePath;
            }
        }

        public static string ScoreFileName
        {
            get
            {
                return _scoreFileName;
            }
        }

        public static List<double> ScoreRatio
        {
            get
            {
                return _scoreRatio;
            }
        }

        public static int TotalScore
        {
            get
            {
                return _totalScore;
            }
        }

        public static string Version
        {
            get
            {
                // FullName reads like "Name, Version=a.b.c.d, Culture=..., PublicKeyToken=...";
                // Split(',')[1] gives " Version=a.b.c.d" with its leading space, and Substring
                // drops the nine-character " Version=" prefix, leaving "a.b.c.d".
                return Assembly.GetExecutingAssembly().FullName.Split(',')[1].Substring(" Version=".Length);
            }
        }

        static SystemConfig()
        {
            _initWordCount = 30;

            _minQueueWordCount = 20;

            _increaseQueueWordCount = 10;

            _userWorkBookFileName = "userwordbook.dat";

            _backupFileName = "backup.dat";

            _queueFileName = "queue.dat";

            _userConfigFileName = "userconfig.dat";

            _voiceFilePath = "voice";

            _scoreFileName = "score.dat";

            // Item i weighs a word at level i in the score, so it has one item per ForgetTimePoint
            // level: 0.1 at level 0, rising to 1 at the last level.
            _scoreRatio = new List<double>() { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1 };

            _totalScore = 100;

            // Index is the level: level 0 is due at once, level 1 after 10 minutes, level 2 after
            // 12 hours, level 4 after 3 days; the last item, 10000 days (over 27 years), is the
            // strongWord level.
            _forgetTimePoint = new List<TimeSpan>() {
                TimeSpan.FromMinutes(0),
                TimeSpan.FromMinutes(10),
                TimeSpan.FromHours(12),
                TimeSpan.FromHours(23),
                TimeSpan.FromDays(3),
                TimeSpan.FromDays(5),
                TimeSpan.FromDays(8),
                TimeSpan.FromDays(12),
                TimeSpan.FromDays(18),
                TimeSpan.FromDays(10000)//strongWord
            };
        }
    }
}
