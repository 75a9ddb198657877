/*
 * Opens the score and study achievement pages straight by their URIs on a five-word book saved
 * before each test, and checks what they show and what the score page writes back. The second
 * split on "---- " cuts the achievement step into the screens printed as the page changes, so its
 * loading text and its final lists can be checked apart.
 */
using System;
using System.IO;
using EbbinghausWord.BLL;
using EbbinghausWord.Entities;
using WindowsPhone;
using Xunit;

namespace EbbinghausWord.Tests
{
    /// <summary>
    /// The score and study achievement pages, each opened by its URI on a word book where five
    /// words are in the book: aberrant due for review, abeyance at the last level, the others
    /// learning.
    /// </summary>
    public class ScoreAndAchievementTests : CleanStore
    {
        public ScoreAndAchievementTests()
        {
            // Every dictionary word is saved, but only those starting with "ab" are in the book;
            // aberrant started an hour ago, so it is already past its first threshold.
            SaveBook(x => new WordEntity
            {
                English = x,
                IsInTheWordBook = x.StartsWith("ab"),
                RememberLevel = x == "abeyance" ? 9 : 0,
                StartRemeberingDateTime = x == "aberrant" ? DateTime.Now.AddHours(-1) : DateTime.Now
            });
        }

        [Fact]
        public void ScorePageShowsTheScoreAndSavesTodayBesideTheEarlierDays()
        {
            // A score line three days old, in the same date format and comma layout the page
            // reads, stands for the earlier days.
            var earlier = DateTime.Now.AddDays(-3).ToEWDateFormat();
            using (var writer = new StreamWriter(Store.OpenFile(SystemConfig.ScoreFileName, FileMode.Create)))
            {
                writer.WriteLine(earlier + ",1.000");
            }

            var steps = Phone.Run(new App(), "open /Pages/ScorePage.xaml").Split("> ");

            var today = DateTime.Now.ToEWDateFormat();
            // Today's score comes first on the page, ahead of the earlier day, while the file
            // keeps the earlier line first and appends today's.
            Assert.Contains("得分\n3.500\n  - " + today + "  3.500\n  - " + earlier + "  ", steps[1]);
            using (var reader = new StreamReader(Store.OpenFile(SystemConfig.ScoreFileName, FileMode.Open)))
            {
                Assert.Equal(earlier + ",3.500\n" + today + ",3.500\n", reader.ReadToEnd());
            }
        }

        [Fact]
        public void AchievementPageListsDueAchievedAndLearningWordsAfterLoading()
        {
            var steps = Phone.Run(new App(), "open /Pages/StudyAchievementPage.xaml").Split("> ")[1].Split("---- ");

            // The first screen of the page still shows its loading text; the lists appear only in
            // the next one.
            Assert.Contains("正在加载...", steps[1]);
            // Aberrant is listed both as due and as learning, while abeyance, at the last level,
            // is only achieved, so learning counts four of the five book words.
            Assert.Equal("/Pages/StudyAchievementPage.xaml ----\n艾宾浩斯背单词\n学习成就\n"
                + "待复习\n共 1 个\n  - aberrant  （无）\n"
                + "已掌握\n共 1 个\n  - abeyance  （无）\n"
                + "学习中\n共 4 个\n  - abate  （无）\n  - aberrant  （无）\n  - abscond  （无）\n  - abstemious  （无）\n\n", steps[2]);
        }
    }
}
