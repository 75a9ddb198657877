using System;
using System.IO;
using System.Linq;
using EbbinghausWord.BLL;
using EbbinghausWord.Entities;
using WindowsPhone;
using Xunit;

namespace EbbinghausWord.Tests
{
    /// <summary>
    /// Launch, study, keeping progress and the failure handlers, through App and its pages on the
    /// phone stand-in.
    /// </summary>
    public class StudyTests : CleanStore
    {
        [Fact]
        public void LaunchBuildsAndSavesTheBookAndShowsTheFirstWord()
        {
            // An empty script shows just the launch screen, and the 40-word book must already be
            // saved by then.
            var screen = Phone.Run(new App(), "");

            // Remember and forget stay disabled until the meaning is shown, and the first queue
            // holds 10 words.
            Assert.Contains("abate\n[ə'beit]\n[显示释义]\n[记住] (disabled)\n[忘记] (disabled)\n记住0 共40 队列10", screen);
            Assert.Equal(40, StoreManager.OpenFile(SystemConfig.UserWordkBookFileName).Count);
        }

        [Fact]
        public void StudyShowsTheMeaningAndMovesTheWordByTheAnswer()
        {
            // Step 1 taps the button by its name, step 2 taps the meaning text to hide it again,
            // step 4 remembers abate and step 6 forgets aberrant.
            var steps = Phone.Run(new App(), "tap ShowChineseButton\ntap v. 减轻，减弱\ntap 显示释义\ntap 记住\ntap 显示释义\ntap 忘记").Split("> ");

            Assert.Contains("v. 减轻，减弱\n[记住]\n[忘记]\n", steps[1]);
            Assert.Contains("[显示释义]\n[记住] (disabled)", steps[2]);
            Assert.Contains("aberrant", steps[4]);
            // After one word is remembered the queue shows 19, so it was refilled before the count
            // was printed.
            Assert.Contains("记住1 共40 队列19", steps[4]);
            Assert.Contains("abeyance", steps[6]);
            var abate = WordBookManager.GetWordByEnglish("abate");
            Assert.True(abate.IsInTheWordBook);
            // A remembered word enters the book at level 0; a forgotten one stays out of the book.
            Assert.Equal(0, abate.RememberLevel);
            Assert.False(WordBookManager.GetWordByEnglish("aberrant").IsInTheWordBook);
            // The forgotten word went to the back of the queue before it was refilled.
            var queue = StoreManager.OpenFile(SystemConfig.QueueFileName);
            Assert.Equal(18, queue.FindIndex(x => x.English == "aberrant"));
        }

        [Fact]
        public void ProgressIsKeptByTheStartKeyAndByBack()
        {
            // The start key ends the first run; the second run resumes at abeyance, and the third
            // finds both runs' progress kept, with abscond next and two remembered.
            Phone.Run(new App(), "tap 显示释义\ntap 记住\ntap 显示释义\ntap 忘记\nstart");
            var second = Phone.Run(new App(), "tap 显示释义\ntap 记住");
            var third = Phone.Run(new App(), "");

            Assert.Contains("abeyance\n", second.Split("> ")[0]);
            Assert.Contains("记住1 共40", second.Split("> ")[0]);
            Assert.Contains("abscond\n", third);
            Assert.Contains("记住2 共40", third);
        }

        [Fact]
        public void FailuresShowTheAppsMessagesAndTheAppGoesOn()
        {
            // Every word is in the book and started just now, so none is due and launch has
            // nothing to study.
            SaveBook(x => new WordEntity { English = x, IsInTheWordBook = true, StartRemeberingDateTime = DateTime.Now });
            // A score line without its comma makes the score page throw as it opens.
            using (var writer = new StreamWriter(Store.OpenFile(SystemConfig.ScoreFileName, FileMode.Create)))
            {
                writer.WriteLine("broken");
            }

            // Step 1 opens a page that does not exist, steps 3 and 4 answer with no word shown,
            // and step 5 opens the score page over the broken file.
            var steps = Phone.Run(new App(), "open /Pages/Nope.xaml\ntap 显示释义\ntap 忘记\ntap 记住\nopen /Pages/ScorePage.xaml").Split("> ");

            Assert.Contains("[MessageBox] 目前没有要学习的单词", steps[0]);
            Assert.Contains("[MessageBox] 导航故障，请您退出应用后重试。", steps[1]);
            Assert.Contains("[MessageBox] 当前没有需要记忆的单词", steps[3]);
            Assert.Contains("[MessageBox] 当前没有需要记忆的单词", steps[4]);
            // After the unexpected failure the phone is back on the review page, so the app goes
            // on.
            Assert.Contains("[MessageBox] 意外故障，请您退出应用后重试。\n---- /Pages/ReviewWordPage.xaml", steps[5]);
        }
    }
}
