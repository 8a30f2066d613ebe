using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace JalsaVel.Tests
{
    /// <summary>
    /// Starts the exam-service stand-in on a free port and points the setting of the service's URL
    /// at it, before the library's proxy reads it.
    /// </summary>
    public class ExamServiceFixture : IDisposable
    {
        public readonly int Port = FreePort();
        public readonly string Work = Path.Combine(Path.GetTempPath(), "jalsavel-exam-service-" + Guid.NewGuid().ToString("N"));
        readonly Process process;

        public ExamServiceFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExamService.exe");
            process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " \"" + Work + "\"") { UseShellExecute = false });
            for (int i = 0; i < 100 && !CheckNetStatus.InternetGetConnectedState("127.0.0.1", Port.ToString()); i++)
                Thread.Sleep(100);

            // A program points the library at the service through its App.config (example/App.config).
            // Mono's settings provider reads the config file of the entry assembly, and the test host's
            // AppDomain has none, so the setting is handed to the library's Settings here.
            var settings = (SettingsBase)typeof(UseWebService).Assembly.GetType("JalsaVel.Properties.Settings")
                .GetProperty("Default").GetValue(null);
            settings["JalsaVel_UseService_DortaDexService"] = "http://127.0.0.1:" + Port + "/WebService.asmx";
        }

        /// <summary>A port that nothing listens on now.</summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
        }
    }

    [CollectionDefinition("exam service")]
    public class ExamServiceCollection : ICollectionFixture<ExamServiceFixture>
    {
    }
}
