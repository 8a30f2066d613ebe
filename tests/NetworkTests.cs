/*
 * Checks the network helpers against the shared exam service from the "exam service" collection,
 * and against one-shot loopback listeners. ServeOnce records the raw request and answers it with a
 * fixed reply. Each instance gets a port from FreePort with nothing listening on it, so
 * connections to that port fail. Tests that use ServeOnce read its task's Result before stopping
 * the listener, which waits until the exchange has finished.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JalsaVel;
using Xunit;

namespace JalsaVel.Tests
{
    /// <summary>
    /// xUnit gives every class in this collection the same fixture instance and does not run the
    /// collection's tests in parallel.
    /// </summary>
    [Collection("exam service")]
    public class NetworkTests
    {
        readonly ExamServiceFixture service;
        readonly string port, closedPort = ExamServiceFixture.FreePort().ToString();

        public NetworkTests(ExamServiceFixture service)
        {
            this.service = service;
            port = service.Port.ToString();
        }

        [Fact]
        public void StartDownloadZipRefusesUrlWithoutFileNameOrMissingFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "jalsavel-dl-" + Guid.NewGuid().ToString("N"));
            // A URL ending in "/" has no file name. The next call names a file that the service
            // does not have.
            Assert.False(new HttpGetFile().StartDownloadZIP(new object[] { "http://127.0.0.1:" + port + "/files/", folder }));
            Assert.False(new HttpGetFile().StartDownloadZIP(new object[] { "http://127.0.0.1:" + port + "/files/exam-9999.zip", folder }));
        }

        [Fact]
        public void ConnectionChecksTellOpenFromClosedPorts()
        {
            Assert.True(CheckNetStatus.InternetGetConnectedState("127.0.0.1", port));
            Assert.False(CheckNetStatus.InternetGetConnectedState("127.0.0.1", closedPort));
            var status = new CheckNetStatus();
            Assert.True(status.CheckServeStatus("127.0.0.1", port));
            Assert.True(status.MyPing("127.0.0.1"));
            Assert.False(status.MyPing("no-such-host.invalid"));
        }

        [Fact]
        public void ConnectSocketConnectsOrGivesNull()
        {
            using (Socket socket = SocketHttpPost.ConnectSocket(new[] { "127.0.0.1", port }))
                Assert.True(socket.Connected);
            Assert.Null(SocketHttpPost.ConnectSocket(new[] { "127.0.0.1", closedPort }));
        }

        [Fact]
        public void WebRequestGetsPageAndRefusesOtherSchemes()
        {
            string answer = SocketHttpPost.WebRequest("http://127.0.0.1:" + port + "/", null);
            // The answer starts with a CRLF and a fixed text built around the host, followed by
            // the whole response, including the status line and the body.
            Assert.StartsWith("\r\n127.0.0.1的回应：\r\nHTTP/1.1 200 OK", answer);
            Assert.EndsWith("<html><body>exam service</body></html>", answer);
            // Any scheme other than http gives back a fixed message instead of a response.
            Assert.Equal("无效地址！", SocketHttpPost.WebRequest("https://127.0.0.1/", null));
        }

        /// <summary>
        /// Reads one request's head and as many body bytes as its Content-Length gives, answers with
        /// the reply, and waits for the client to close its end; it throws if that takes 5 s.
        /// </summary>
        static Task<string> ServeOnce(TcpListener listener, string reply)
        {
            // The listener accepts on a pool thread, so the test thread is free to send the
            // request.
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    // Read throws after 5 s without data. The exception reaches the test through
                    // Result.
                    stream.ReadTimeout = 5000;
                    var buffer = new byte[4096];
                    string received = "";
                    int count, head;
                    // Keeps reading while the blank line ending the head is missing, or while
                    // fewer than head + 4 + Content-Length characters have arrived. Putting "0" in
                    // front makes a missing header count as 0. For example, a head ending at index
                    // 100 with Content-Length 11 needs 115 characters. The loop also ends when
                    // Read returns 0.
                    while (((head = received.IndexOf("\r\n\r\n")) < 0
                            || received.Length < head + 4 + int.Parse("0" + Regex.Match(received.Substring(0, head), @"Content-Length:\s*(\d+)").Groups[1].Value))
                           && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                        received += Encoding.UTF8.GetString(buffer, 0, count);
                    byte[] answer = Encoding.ASCII.GetBytes(reply);
                    stream.Write(answer, 0, answer.Length);
                    // Closing the sending side ends the response, so a client that reads until the
                    // connection closes can finish.
                    client.Client.Shutdown(SocketShutdown.Send);
                    // Reads until the client closes its end, so the client gets the whole reply
                    // before the connection is disposed.
                    while (stream.Read(buffer, 0, buffer.Length) > 0)
                    {
                    }
                    return received;
                }
            });
        }

        [Fact]
        public void StartDownloadZipSavesResponseWithoutContentLength()
        {
            // Port 0 lets the OS choose a port, which is read back from LocalEndpoint when
            // building the URL.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The body is chunked: a 5-byte chunk "exam ", a 4-byte chunk "zip!", then the 0
            // terminator. The saved file must hold the decoded "exam zip!".
            Task<string> server = ServeOnce(listener, "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\nConnection: close\r\n\r\n5\r\nexam \r\n4\r\nzip!\r\n0\r\n\r\n");
            string folder = Path.Combine(Path.GetTempPath(), "jalsavel-dl-" + Guid.NewGuid().ToString("N"));
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/files/exam-1.zip";

            Assert.True(new HttpGetFile().StartDownloadZIP(new object[] { url, folder }));
            // Result waits for the server to finish. The request line must carry the path from the
            // URL.
            Assert.StartsWith("GET /files/exam-1.zip HTTP/1.1\r\n", server.Result);
            listener.Stop();
            Assert.Equal("exam zip!", File.ReadAllText(Path.Combine(folder, "exam-1.zip")));
        }

        /// <summary>
        /// The body goes out once with its own length, whether uiPostLen is larger than the body (the
        /// body follows the head) or left at 0 for text (the body goes with the head), and the socket
        /// is closed after the answer.
        /// </summary>
        [Theory]
        [InlineData(100)]
        [InlineData(0)]
        public void WebRequestPostsItsBodyOnce(int uiPostLen)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<string> server = ServeOnce(listener, "HTTP/1.1 200 OK\r\nContent-Length: 5\r\n\r\nsaved");
            var post = new RequestParam { bPost = true, pPostData = "id=7&ok=yes", uiPostLen = uiPostLen };
            string answer = SocketHttpPost.WebRequest("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/feedback", post);

            Assert.StartsWith("POST /feedback HTTP/1.1\r\n", server.Result);
            listener.Stop();
            Assert.Contains("Content-Length:11\r\n", server.Result);
            // The body must appear once, directly after the blank line, and end the request.
            Assert.EndsWith("\r\n\r\nid=7&ok=yes", server.Result);
            Assert.EndsWith("saved", answer);
        }

        [Fact]
        public void MyUploaderSendsTheWholeFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "answers-" + Guid.NewGuid().ToString("N") + ".bin");
            var bytes = new byte[10000];
            // The fixed seed 7 gives the same bytes on every run.
            new Random(7).NextBytes(bytes);
            File.WriteAllBytes(file, bytes);
            string url = "http://127.0.0.1:" + port + "/Upload.aspx";

            // The uploader returns the file name, a space, and the number of bytes sent.
            Assert.Equal(Path.GetFileName(file) + " 10000", SocketHttpPost.MyUploader(file, url));
            // The service stores the upload under the same name in its uploads folder, and the
            // bytes are compared exactly.
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(service.Work, "uploads", Path.GetFileName(file))));
            // A file that does not exist gives back a fixed message instead of an upload result.
            Assert.Equal("找不到文件！", SocketHttpPost.MyUploader(file + ".missing", url));
        }
    }
}
