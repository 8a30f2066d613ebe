using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using JalsaVel;
using Xunit;

namespace JalsaVel.Tests
{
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
            Assert.StartsWith("\r\n127.0.0.1的回应：\r\nHTTP/1.1 200 OK", answer);
            Assert.EndsWith("<html><body>exam service</body></html>", answer);
            Assert.Equal("无效地址！", SocketHttpPost.WebRequest("https://127.0.0.1/", null));
        }

        [Fact]
        public void WebRequestPostsItsBody()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task<string> server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[4096];
                    string received = "";
                    int count;
                    // Reads the head, then the 11 bytes of the body.
                    while ((received.IndexOf("\r\n\r\n") < 0 || received.Length < received.IndexOf("\r\n\r\n") + 4 + 11)
                           && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                        received += Encoding.ASCII.GetString(buffer, 0, count);
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 5\r\n\r\nsaved");
                    stream.Write(reply, 0, reply.Length);
                    return received;
                }
            });
            var post = new RequestParam { bPost = true, pPostData = "id=7&ok=yes", uiPostLen = 11 };
            string answer = SocketHttpPost.WebRequest("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/feedback", post);
            listener.Stop();

            Assert.StartsWith("POST /feedback HTTP/1.1\r\n", server.Result);
            Assert.Contains("Content-Length:11\r\n", server.Result);
            Assert.EndsWith("\r\n\r\nid=7&ok=yes", server.Result);
            Assert.EndsWith("saved", answer);
        }

        [Fact]
        public void MyUploaderSendsTheWholeFile()
        {
            string file = Path.Combine(Path.GetTempPath(), "answers-" + Guid.NewGuid().ToString("N") + ".bin");
            var bytes = new byte[10000];
            new Random(7).NextBytes(bytes);
            File.WriteAllBytes(file, bytes);
            string url = "http://127.0.0.1:" + port + "/Upload.aspx";

            Assert.Equal(Path.GetFileName(file) + " 10000", SocketHttpPost.MyUploader(file, url));
            Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(service.Work, "uploads", Path.GetFileName(file))));
            Assert.Equal("找不到文件！", SocketHttpPost.MyUploader(file + ".missing", url));
        }
    }
}
