// Stand-in of the dictionary's voice server, which can't be had here. It answers
// GET /dictvoice?audio=WORD with WORD spoken by espeak-ng (a WAV file), and listens on 127.0.0.1
// only. The app keeps its own URL: a run points the HTTP proxy at this server
// (http_proxy=http://127.0.0.1:PORT for a process, WebRequest.DefaultWebProxy in a test), so the
// request line holds the app's whole URL.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

namespace DictVoice
{
    public static class VoiceServer
    {
        private static int _spoken;

        /// <summary>
        /// How many words the server has spoken.
        /// </summary>
        public static int Spoken
        {
            get { return _spoken; }
        }

        public static void Main(string[] args)
        {
            var listener = Start(args.Length > 0 ? int.Parse(args[0]) : 8790);
            Console.WriteLine("DictVoice listening on http://" + listener.LocalEndpoint);
            Thread.Sleep(Timeout.Infinite);
        }

        public static TcpListener Start(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        ThreadPool.QueueUserWorkItem(_ => Serve(client));
                    }
                }
                catch (SocketException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                var request = (reader.ReadLine() ?? "").Split(' ');
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                var uri = request.Length > 1 ? new Uri(new Uri("http://127.0.0.1/"), request[1]) : null;
                var word = uri == null ? null : HttpUtility.ParseQueryString(uri.Query)["audio"];
                var found = request[0] == "GET" && uri.AbsolutePath == "/dictvoice" && !string.IsNullOrWhiteSpace(word);
                var body = found ? Speak(word) : new byte[0];
                var head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: audio/wav\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(head));
                stream.Write(body);
            }
        }

        private static byte[] Speak(string word)
        {
            var file = Path.GetTempFileName();
            try
            {
                var start = new ProcessStartInfo("espeak-ng");
                start.ArgumentList.Add("-w");
                start.ArgumentList.Add(file);
                start.ArgumentList.Add(word);
                using (var espeak = Process.Start(start))
                {
                    espeak.WaitForExit();
                }
                Interlocked.Increment(ref _spoken);
                return File.ReadAllBytes(file);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
