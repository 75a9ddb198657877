using WindowsPhone;
using Xunit;

namespace EbbinghausWord.Tests
{
    /// <summary>
    /// The options and about pages, opened through the app bar's menu on the phone stand-in.
    /// </summary>
    public class OptionAndAboutTests : CleanStore
    {
        [Fact]
        public void RestoreWithOkBringsBackTheBackupAndCancelKeepsTheBook()
        {
            // Index k of the split is the screen after the k-th command and index 0 the launch
            // screen, so a backup taken before any word is remembered turns 记住1 back into 记住0
            // after ok (12 and 13), while cancel leaves it at 1 (9).
            var steps = Phone.Run(new App(), "tap 设置\ntap 备份学习记录\nback\ntap 显示释义\ntap 记住\n"
                + "tap 设置\ntap 恢复学习记录\ncancel\nback\ntap 设置\ntap 恢复学习记录\nok\nback\ntap 显示释义\ntap 记住").Split("> ");

            Assert.Contains("[MessageBox] 学习记录备份成功！", steps[2]);
            Assert.Contains("[恢复学习记录]\n", steps[2]);
            Assert.Contains("记住1 共40", steps[9]);
            Assert.Contains("[MessageBox] 恢复学习记录成功！", steps[12]);
            Assert.Contains("abate\n", steps[13]);
            Assert.Contains("记住0 共40", steps[13]);
            Assert.Contains("记住1 共40", steps[15]);
        }

        [Fact]
        public void AboutShowsTheVersionAndOpensTheBrowserAndTheMail()
        {
            // The link and mail labels are tapped by their full text, address included.
            var screen = Phone.Run(new App(), "tap 关于\ntap 主页：http://profile.example/\ntap 意见反馈：feedback@mail.example");

            Assert.Contains("版本\n1.0.0.0\n", screen);
            Assert.Contains("[WebBrowserTask] http://profile.example/", screen);
            Assert.Contains("[EmailComposeTask] to feedback@mail.example, subject 意见反馈", screen);
        }
    }
}
