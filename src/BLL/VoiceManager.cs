/*
 * Fetches pronunciation audio for words, caching each word as an mp3 file in an isolated storage
 * folder. A static list of stored word names is checked before the network. A missing word is
 * downloaded with WebClient, written to storage and added to the list, and then its file is read
 * back to raise GetVoiceCompleted; setup or download errors raise GetVoiceFailed instead. Bulk
 * download runs on a worker thread that asks a second instance for each word book entry in turn
 * and waits on that instance's completion. InitHaveDownloadVoiceWord must run before IsFileExist,
 * DeleteVoiceFile, GetVoiceAsync or GetVoiceFileCount.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public class VoiceManager
    {
        private static readonly IsolatedStorageFile _isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
        /// <summary>
        /// Null until InitHaveDownloadVoiceWord runs; IsFileExist, DeleteVoiceFile and
        /// GetVoiceFileCount dereference it.
        /// </summary>
        private static List<string> _haveDownloadVoiceWords = null;
        /// <summary>
        /// Position in WordBookManager.WordBook of the next word a bulk download fetches; static,
        /// so all instances share it, and StartDownloadVoice resets it.
        /// </summary>
        static int _downloadIndex = 0;
        /// <summary>
        /// Counts distinct words ignoring case, so with duplicates it can be smaller than
        /// WordBook.Count; it is counted on each read, so it follows the current word book.
        /// </summary>
        private static int _wordCount
        {
            get { return WordBookManager.WordBook.GroupBy(x => x.English.ToLower()).Count(); }
        }

        public VoiceManager()
        {
        }

        public static void InitHaveDownloadVoiceWord()
        {
            // Each file name drops its last four characters, ".mp3", leaving the word as
            // CreateFilePath received it.
            _haveDownloadVoiceWords =
                _isolatedStorageFile.GetFileNames(SystemConfig.VoiceFilePath + "/*.mp3").Select(x => x.Substring(0, x.Length - 4)).ToList();
        }


        public void GetVoiceAsync(string english)
        {
            // A stored word completes synchronously on the caller's thread, before this method
            // returns.
            if (IsFileExist(english))
            {
                OnGetVoice(english);
                return;
            }

            try
            {
                var webClient = new WebClient();
                webClient.OpenReadCompleted += ClientOpenReadCompleted;
                // The word travels as the user state so the completion handler knows which file to
                // write. Only errors while starting the request are caught here; a failed request
                // surfaces in ClientOpenReadCompleted.
                webClient.OpenReadAsync(new Uri("http://dict.youdao.com/dictvoice?audio=" + english, UriKind.Absolute),
                    english);
            }
            // 无网络情况下异常
            catch (Exception)
            {
                // 抛出事件 获取语音失败
                this.OnGetVoiceFailed(english);
            }
        }

        /// <summary>
        /// 获取语音事件处理
        /// </summary>
        /// <param name="english"></param>
        private void OnGetVoice(string english)
        {
            if (this.GetVoiceCompleted != null)
            {
                // The stream is disposed as soon as the handlers return, so handlers must read it
                // during the event.
                using (
                    var voiceFileStreamFile = _isolatedStorageFile.OpenFile(CreateFilePath(english), FileMode.Open,
                        FileAccess.Read))
                {
                    this.GetVoiceCompleted(this, new VoiceEventArgs { VoiceFileStream = voiceFileStreamFile });
                }
            }
        }

        /// <summary>
        /// 抛出获取语音失败事件
        /// </summary>
        /// <param name="errorWord"></param>
        private void OnGetVoiceFailed(string errorWord)
        {
            if (this.GetVoiceFailed != null)
            {
                this.GetVoiceFailed(this, new VoiceFailedEventArgs() { ErrorWord = errorWord });
            }
        }

        private static string CreateFilePath(string english)
        {
            return SystemConfig.VoiceFilePath + "/" + english + ".mp3";
        }

        public event EventHandler<VoiceEventArgs> GetVoiceCompleted;

        public event EventHandler<VoiceFailedEventArgs> GetVoiceFailed;

        public static bool IsFileExist(string english)
        {
            // The in-memory list is checked first; the storage check also finds files whose names
            // are not in the list.
            return _haveDownloadVoiceWords.Contains(english) || _isolatedStorageFile.FileExists(CreateFilePath(english));
        }

        public static void DeleteVoiceFile(string english)
        {
            if (IsFileExist(english))
            {
                _isolatedStorageFile.DeleteFile(CreateFilePath(english));
                // The list entry is removed only after the file is deleted, keeping the list and
                // storage in step.
                _haveDownloadVoiceWords.Remove(english);
            }
        }

        private void ClientOpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            string english = e.UserState.ToString();
            try
            {
                // The response is buffered first: a network stream has no Length.
                Stream webData = new MemoryStream();
                // Reading e.Result throws when the request failed, which sends control to the
                // catch and the failure event.
                using (var result = e.Result)
                {
                    result.CopyTo(webData);
                }
                webData.Position = 0;
                long count = webData.Length;
                byte[] buffer = new byte[count];
                using (var file = _isolatedStorageFile.OpenFile(CreateFilePath(english), FileMode.Create,
                    FileAccess.ReadWrite))
                {
                    // The whole response is read and written in one pass, so the loop body runs
                    // once; an empty response leaves an empty file and skips the loop.
                    while (file.Length < webData.Length)
                    {
                        webData.Read(buffer, 0, (int)count);
                        file.Write(buffer, 0, (int)count);
                    }
                }

                // The word is listed as stored only after its file has been written and closed.
                _haveDownloadVoiceWords.Add(english);

                this.OnGetVoice(english);
            }
            catch (Exception)
            {

                this.OnGetVoiceFailed(english);
            }
        }

        public static void InitVoiceDirectory()
        {
            // 语音文件夹 不存在 则创建 
            if (!_isolatedStorageFile.DirectoryExists(SystemConfig.VoiceFilePath))
            {
                _isolatedStorageFile.CreateDirectory(SystemConfig.VoiceFilePath);
            }
        }

        private bool _isBreakDownload;

        private Thread _downloadThread;

        private void DownloadVoice()
        {
            var webClient = new WebClient();
            var voiceManager = new VoiceManager();

            AutoResetEvent resetEvent = new AutoResetEvent(false);
            // Each completion raises this instance's progress event with a null sender and the
            // shared index, which counts words started rather than words downloaded, then releases
            // the worker's wait.
            voiceManager.GetVoiceCompleted += (s, ex) =>
              {
                  if (this.MuliDownloadPercentaging != null)
                  {
                      this.MuliDownloadPercentaging(null, new MuliDownloadPercentageEventArgs() { HaveDownloadCount = _downloadIndex });
                  }

                  resetEvent.Set();
              };
            // A failed word does not set the event, so the worker waits out the 5-second timeout
            // before moving on.
            voiceManager.GetVoiceFailed += (s, ex) =>
              {
                  return;
              };

            while (true)
            {
                // A worker left from an earlier start ends here, so only the latest one moves the
                // shared index.
                if (Thread.CurrentThread != _downloadThread)
                {
                    break;
                }

                // Reaching the end of the word book raises the completion event with null args;
                // stopping early does not raise it.
                if (_downloadIndex >= WordBookManager.WordBook.Count)
                {
                    if (this.MultiDownloadVoiceCompleted != null)
                    {
                        this.MultiDownloadVoiceCompleted(this, null);
                    }

                    break;
                }

                if (_isBreakDownload)
                {
                    break;
                }

                var english = WordBookManager.WordBook[_downloadIndex++].English;
                voiceManager.GetVoiceAsync(english);
                // For a stored word the event was already set inside GetVoiceAsync, so this wait
                // returns at once; otherwise it returns on completion or after 5000 ms.
                resetEvent.WaitOne(5000);
            }
        }

        public void StartDownloadVoice()
        {
            // The new worker is made current before the flag is cleared, so a stopped worker
            // still waiting on its word ends instead of carrying on beside it.
            var thread = new Thread(DownloadVoice);
            _downloadThread = thread;
            this._isBreakDownload = false;
            // Each start goes back to the first word; words already stored complete straight from
            // storage.
            _downloadIndex = 0;
            thread.Start();
        }

        public void StopDownloadVoice()
        {
            // The flag is read only at the top of the worker loop, so the current word keeps its
            // wait of up to 5 seconds, and the worker then ends without raising
            // MultiDownloadVoiceCompleted.
            this._isBreakDownload = true;
        }

        public event EventHandler<MuliDownloadPercentageEventArgs> MuliDownloadPercentaging;

        public event EventHandler<EventArgs> MultiDownloadVoiceCompleted;

        public static int GetVoiceFileCount()
        {
            // Counts stored words; GetTotalCount gives the matching distinct word count.
            return _haveDownloadVoiceWords.Count;
        }

        public static int GetTotalCount()
        {
            return _wordCount;
        }
    }

    public class VoiceEventArgs : EventArgs
    {
        /// <summary>
        /// Open only while GetVoiceCompleted handlers run.
        /// </summary>
        public Stream VoiceFileStream { get; set; }
    }

    public class VoiceFailedEventArgs : EventArgs
    {
        public string ErrorWord { get; set; }
    }

    public class MuliDownloadPercentageEventArgs : EventArgs
    {
        /// <summary>
        /// DownloadVoice sets HaveDownloadCount to the shared index and leaves TotalCount at 0.
        /// </summary>
        public int HaveDownloadCount { get; set; }
        public int TotalCount { get; set; }
    }
}
