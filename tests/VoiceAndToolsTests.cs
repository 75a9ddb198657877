/*
 * Calls VoiceManager against a local VoiceServer, reached by setting the default web proxy, and
 * calls Tools and the two converters directly. Voice events arrive on other threads, so they are
 * collected in thread-safe collections and waited for with timeouts. The proxy is put back and the
 * server stopped in finally, so a failing assertion leaves no other test pointed at the local
 * server.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using DictVoice;
using EbbinghausWord.BLL;
using EbbinghausWord.Common;
using EbbinghausWord.Entities;
using Microsoft.Phone.Controls;
using WindowsPhone;
using Xunit;

namespace EbbinghausWord.Tests
{
    /// <summary>
    /// VoiceManager and Tools, called as their callers would, and the converters.
    /// </summary>
    public class VoiceAndToolsTests : CleanStore
    {
        [Fact]
        public void AVoiceIsDownloadedOnceThenServedFromStorageAndAllDownloadInTheBackground()
        {
            // Port 0 lets the system choose a free port; LocalEndpoint then gives the one actually
            // bound.
            var server = VoiceServer.Start(0);
            var proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://" + server.LocalEndpoint);
            try
            {
                // The dictionary and book must be loaded, and the voice folder and downloaded list
                // set up, before a voice is asked for.
                DictionaryManager.InitDictionary();
                WordBookManager.InitWordbook();
                VoiceManager.InitVoiceDirectory();
                VoiceManager.InitHaveDownloadVoiceWord();
                var manager = new VoiceManager();
                var voices = new BlockingCollection<byte[]>();
                manager.GetVoiceCompleted += (s, e) =>
                {
                    var voice = new MemoryStream();
                    e.VoiceFileStream.CopyTo(voice);
                    voices.Add(voice.ToArray());
                };
                // A failure adds null, so it fails the check below at once instead of waiting out
                // the timeout.
                manager.GetVoiceFailed += (s, e) => voices.Add(null);

                manager.GetVoiceAsync("abate");
                byte[] first, second;
                Assert.True(voices.TryTake(out first, 30000));
                Assert.Equal("RIFF", Encoding.ASCII.GetString(first, 0, 4));
                Assert.True(Store.FileExists("voice/abate.mp3"));
                // The server's count of voices served is kept, so the second request can be shown
                // to be served from storage.
                var spoken = VoiceServer.Spoken;
                manager.GetVoiceAsync("abate");
                // A zero timeout requires the stored voice to be delivered before GetVoiceAsync
                // returns.
                Assert.True(voices.TryTake(out second, 0));
                Assert.Equal(first, second);
                Assert.Equal(spoken, VoiceServer.Spoken);

                // Stopped at the first word, the bulk download ends without completing.
                var progress = new ConcurrentQueue<int>();
                var completed = new ManualResetEventSlim();
                // Stopping from the first progress event ends the bulk run early, so the
                // completion event must not come within a second.
                EventHandler<MuliDownloadPercentageEventArgs> stop = (s, e) => manager.StopDownloadVoice();
                manager.MuliDownloadPercentaging += stop;
                manager.MultiDownloadVoiceCompleted += (s, e) => completed.Set();
                manager.StartDownloadVoice();
                Assert.False(completed.Wait(1000));
                Assert.Equal(1, VoiceManager.GetVoiceFileCount());

                // The stopping handler is removed before the second run, so it downloads the whole
                // book.
                manager.MuliDownloadPercentaging -= stop;
                manager.MuliDownloadPercentaging += (s, e) => progress.Enqueue(e.HaveDownloadCount);
                manager.StartDownloadVoice();
                Assert.True(completed.Wait(120000));
                // One progress event for each of the 40 words, and all 40 files end up on disk.
                Assert.Equal(40, progress.Count);
                Assert.Equal(40, VoiceManager.GetTotalCount());
                Assert.Equal(40, VoiceManager.GetVoiceFileCount());
                // Rebuilding the downloaded list from storage gives the same count as the run
                // kept.
                VoiceManager.InitHaveDownloadVoiceWord();
                Assert.Equal(40, VoiceManager.GetVoiceFileCount());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
                server.Stop();
            }
        }

        [Fact]
        public void ToolsShowAToastAndLabelASwitchInChinese()
        {
            var screen = new StringWriter();
            // A Phone on this writer catches the toast, and Render gives a control's screen lines.
            new Phone(new StringReader(""), screen);
            var toggleSwitch = new ToggleSwitch();

            Tools.ShowMessage("提示", "下载完成");
            Tools.SetToggleSwitchWithChinese(toggleSwitch);
            var off = Phone.Render(toggleSwitch);
            toggleSwitch.IsChecked = true;

            Assert.Equal("[Toast] 提示: 下载完成\n", screen.ToString());
            Assert.Equal(new[] { "[关]" }, off);
            Assert.Equal(new[] { "[开]" }, Phone.Render(toggleSwitch));
        }

        [Fact]
        public void ConvertersRefuseWhatTheyCheckForAndNameEachStatus()
        {
            var offOn = new ChineseOffOnConverter();
            var status = new RememberStatusConvertor();
            var culture = CultureInfo.InvariantCulture;

            // Convert requires a target type of object, refuses a non-bool value, and shows null
            // as off.
            Assert.Throws<ArgumentNullException>(() => offOn.Convert(true, null, null, culture));
            Assert.Throws<ArgumentException>(() => offOn.Convert(true, typeof(string), null, culture));
            Assert.Throws<ArgumentException>(() => offOn.Convert("on", typeof(object), null, culture));
            Assert.Equal("关", offOn.Convert(null, typeof(object), null, culture));
            Assert.Equal("记忆中...", status.Convert(RememberStatus.Remembering, typeof(string), null, culture));
            Assert.Equal("已记住", status.Convert(RememberStatus.Remembered, typeof(string), null, culture));
        }
    }
}
