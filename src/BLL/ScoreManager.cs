/*
 * Keeps a daily score history in isolated storage, one "date,score" line per day. InitScore is the
 * entry point: it loads the file, or seeds a zero record dated yesterday when there is no file. It
 * then either refreshes today's record or gives the latest record the current score and appends
 * one for today, and finally rewrites the whole file. Each score comes from GetCurrentScore, which
 * weights the word book's words by remember level. The record list is static, so all callers share
 * it, and Scores returns the live list itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text;
using System.Windows;

namespace EbbinghausWord.BLL
{
    public class ScoreManager
    {
        private static readonly IsolatedStorageFile _isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();

        /// <summary>
        /// Shared by all callers; LoadScore replaces it, while the no-file branch of InitScore adds
        /// to whatever it already holds.
        /// </summary>
        private static List<ScoreEntity> _scoreEntities = new List<ScoreEntity>();

        /// <summary>
        /// 初始化分数
        /// </summary>
        public static void InitScore()
        {
            // With no file, the seeded record dated yesterday keeps the history non-empty, so
            // SetNewScore below finds a latest record to take.
            if (!IsScoreFileExist())
            {
                // 插入初始默认数据 
                _scoreEntities.Add(new ScoreEntity()
                {
                    Date = DateTime.Now.AddDays(-1).ToEWDateFormat(),
                    Score = "0"
                });
            }
            else
            {
                LoadScore();
            }

            if (IsExistTodayScore())
            {
                // 更新当天分数
                UpdateTodayScore();
            }
            else
            {
                // 插入新的分数记录
                SetNewScore();
            }

            SaveScoreFile();
        }

        public static string GetCurrentScore()
        {
            // Words are grouped by RememberLevel so each level's weight is applied once to that
            // level's count.
            var list = WordBookManager.GetWordsInWordbook().GroupBy(x => x.RememberLevel).ToList();

            var result = from g in list
                         select new { Key = g.Key, Count = g.Count() };

            var statisticsArray = result.ToArray();

            var q = from g in statisticsArray
                    select SystemConfig.ScoreRatio[g.Key] * g.Count;

            // The weighted sum is scaled by TotalScore and divided by the whole word book count;
            // e.g. a weighted sum of 4, TotalScore 100 and 10 words give "40.000". The words
            // weighted come from GetWordsInWordbook, but the divisor is WordBook.Count.
            return (q.ToArray().Sum() * SystemConfig.TotalScore / WordBookManager.WordBook.Count).ToString("0.000");
        }

        public static void SaveScoreFile()
        {
            // FileMode.Create truncates an existing file, so after each save the file holds
            // exactly the in-memory list.
            using (StreamWriter sw = new StreamWriter(_isolatedStorageFile.OpenFile( SystemConfig.ScoreFileName,FileMode.Create,FileAccess.ReadWrite)))
            {
                var builder = new StringBuilder();
                foreach (var score in _scoreEntities)
                {
                    builder.AppendLine(score.ToString());
                }
                sw.Write(builder.ToString());
            }
        }

        public static List<ScoreEntity> Scores
        {
            get { return _scoreEntities; }
        }

        private static bool IsScoreFileExist()
        {
            return _isolatedStorageFile.FileExists(SystemConfig.ScoreFileName);
        }

        /// <summary>
        /// 更新当天分数
        /// </summary>
        public static void UpdateTodayScore()
        {
            // Dates are compared as "yyyy-MM-dd" strings; First throws when there is no record for
            // today, so callers must check IsExistTodayScore first, as InitScore does.
            var today =
                _scoreEntities.First(x => x.Date == DateTime.Now.ToEWDateFormat());
            today.Score = GetCurrentScore();
        }

        /// <summary>
        /// 设置一个新的得分
        /// </summary>
        private static void SetNewScore()
        {
            // The date strings are fixed-width "yyyy-MM-dd", so descending string order puts the
            // newest first; that record gets the current score before today's record is added with
            // the same value.
            var resentScore = _scoreEntities.OrderByDescending(x => x.Date).ToList()[0];
            resentScore.Score = GetCurrentScore();
            _scoreEntities.Add(new ScoreEntity()
            {
                Date = DateTime.Now.ToEWDateFormat(),
                Score = GetCurrentScore()
            });
        }

        private static void LoadScore()
        {
            _scoreEntities = new List<ScoreEntity>();
            // Reading stops at end of file, where ReadLine returns null, or at the first empty
            // line; lines after a blank line are not loaded.
            using (StreamReader sr = new StreamReader(_isolatedStorageFile.OpenFile(SystemConfig.ScoreFileName,FileMode.OpenOrCreate)))
            {
                while (true)
                {
                    var str = sr.ReadLine();
                    if (string.IsNullOrEmpty(str))
                    {
                        break;
                    }

                    _scoreEntities.Add(ScoreEntity.CreateByString(str));
                }
            }
        }

        private static bool IsExistTodayScore()
        {
            var c = _scoreEntities.Count(x => x.Date == DateTime.Now.ToEWDateFormat());
            return c != 0;
        }
    }


    public class ScoreEntity
    {
        public string Date { get; set; }

        public string Score { get; set; }

        public static ScoreEntity CreateByString(string scoreString)
        {
            // Only the first two comma-separated fields are used; a line without a comma makes
            // strs[1] throw.
            var strs = scoreString.Split(',');
            return new ScoreEntity()
                   {
                       Date = strs[0],
                       Score = strs[1]
                   };
        }

        /// <summary>
        /// Writes the "date,score" line that CreateByString reads back.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1:0.000}", Date, Score);
        }
    }
}
