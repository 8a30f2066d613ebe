/*
 * Runs library calls that reach Windows DLLs and programs against executables in a stubs/bin
 * folder, which the static constructor finds above the test base folder and puts first on PATH.
 * Tests that need files work in their own temp root folder. Tests that start a program wait for
 * that program to write the expected line to a log file in the temp folder. The registry test adds
 * its keys and deletes them again in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using JalsaVel;
using Microsoft.Win32;
using Xunit;

namespace JalsaVel.Tests
{
    /// <summary>Jobs that reach Windows DLLs and programs, here their stand-ins in stubs/.</summary>
    public class HostStandInTests
    {
        /// <summary>
        /// Runs once before any test. The separator is restored first because BaseDirectory is read
        /// on the next line and the library appends names to it.
        /// </summary>
        static HostStandInTests()
        {
            TestHost.RestoreBaseDirectorySeparator();
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up parent folders until stubs/bin exists, for example "/r/tests/bin/Debug/"
            // then "/r/tests/bin" then "/r/tests". TrimEnd is needed because GetDirectoryName of a
            // path ending in '/' returns the same folder, so the loop would not move up.
            while (!Directory.Exists(Path.Combine(dir, "stubs", "bin")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // ':' is the Unix PATH separator, and putting this folder first means these programs
            // are found before any others with the same name.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder name. Only
        /// tests that call CreateDirectory actually create the folder.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "jalsavel-host-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void IniKeyWrittenThenRead()
        {
            Directory.CreateDirectory(root);
            string ini = Path.Combine(root, "exam.ini");
            // The file already has an [Other] section, so writes must add a new section and also
            // update an existing key.
            File.WriteAllText(ini, "[Other]\nServer=old\n");
            Assert.Equal(1, FileManage.WritePrivateProfileString("Main", "Server", "127.0.0.1", ini));
            Assert.Equal(1, FileManage.WritePrivateProfileString("other", "server", "new", ini));
            Assert.Equal("127.0.0.1", FileManage.ReadString("MAIN", "server", "none", ini));
            Assert.Equal("new", FileManage.ReadString("Other", "Server", "none", ini));
            // A missing key and, on the next line, a missing file both give back the default.
            Assert.Equal("none", FileManage.ReadString("Main", "Port", "none", ini));
            Assert.Equal("none", FileManage.ReadString("Main", "Server", "none", Path.Combine(root, "missing.ini")));
        }

        [Fact]
        public void HardIdIsStableAndDependsOnAppId()
        {
            string first = HardID.GetHardIdWithAppID("exam-app");
            // The id must be four groups of four uppercase hex digits joined by hyphens.
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", first);
            Assert.Equal(first, HardID.GetHardIdWithAppID("exam-app"));
            Assert.NotEqual(first, HardID.GetHardIdWithAppID("other-app"));
            // Only the format of this overload's result is checked, not its value.
            Assert.Matches("^[0-9A-F]{4}(-[0-9A-F]{4}){3}$", HardID.GetHardwareID(true, true, false, false, "zn"));
        }

        [Fact]
        public void ShellExecuteAnswersForExistingAndMissingFolderAndOpenFolderExecReachesIt()
        {
            Directory.CreateDirectory(root);
            // In ShellExecute, results above 32 mean success and 2 means the file was not found.
            Assert.Equal(42, (int)Common.ShellExecute(IntPtr.Zero, "open", root, "", "", 1));
            Assert.Equal(2, (int)Common.ShellExecute(IntPtr.Zero, "open", root + "-missing", "", "", 1));
            // There is no assertion here; the test only requires that the call does not throw.
            FileManage.openFolderExec(root);
        }

        [Fact]
        public void InvokCmdReturnsOutputAndCallPingReadsTtl()
        {
            // The argument is given to cmd, and Trim removes the newline that echo adds.
            Assert.Equal("exam", General.invokCMD("/c echo exam").Trim());
            var status = new CheckNetStatus();
            Assert.True(status.CallPing("127.0.0.1"));
            Assert.False(status.CallPing("no-such-host.invalid"));
            // The '&' in the host text must not run a second command whose printed "TTL" would
            // make the ping look successful.
            Assert.False(status.CallPing("127.0.0.1 -n 1 & echo TTL"));
        }

        /// <summary>
        /// Polls up to 100 times with 50 ms sleeps, about 5 s in all, for a log named after the
        /// program. It returns the expected text once any whole line equals it, or null if none
        /// does in time.
        /// </summary>
        static string AwaitLine(string program, string expected)
        {
            string log = Path.Combine(Path.GetTempPath(), program + ".log");
            for (int i = 0; i < 100; i++, Thread.Sleep(50))
                if (File.Exists(log) && File.ReadAllLines(log).Contains(expected))
                    return expected;
            return null;
        }

        [Fact]
        public void ShellAndRunIEReachTheirBrowsers()
        {
            // The random name keeps a line left in the log by an earlier run from passing the
            // check.
            string page = "exam/" + Guid.NewGuid().ToString("N") + ".html";
            Common.Shell(page);
            // The expected line is the base folder plus the page, which depends on the separator
            // restored in the static constructor.
            Assert.NotNull(AwaitLine("WWBrowser.exe", AppDomain.CurrentDomain.BaseDirectory + page));

            string url = "http://127.0.0.1/exam?id=" + Guid.NewGuid().ToString("N");
            Common.RunIE(url);
            Assert.NotNull(AwaitLine("IEXPLORE.EXE", url));
        }

        [Fact]
        public void RunAndGetRegValueReadTheRegistry()
        {
            Directory.CreateDirectory(root);
            File.WriteAllText(Path.Combine(root, "firefox.exe"), "");
            // Remembers whether Mozilla already existed, so the finally block deletes only the
            // keys this test added.
            bool hadMozilla = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Mozilla") != null;
            string classKey = "jalsavel-test-" + Guid.NewGuid().ToString("N");
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Mozilla\Mozilla Firefox"))
                    key.SetValue("CurrentVersion", root + "/");
                using (var key = Registry.ClassesRoot.CreateSubKey(classKey + @"\shell\open\command"))
                    key.SetValue("", "exam.exe \"%1\"");

                // Run is expected to join the CurrentVersion value, which ends in '/', with
                // "firefox.exe".
                Assert.Equal(root + "/firefox.exe", Common.Run("firefox"));
                Assert.Equal("", Common.Run("unknown"));
                Assert.Equal("exam.exe \"%1\"", Common.GetRegValue(classKey + @"\shell\open\command"));
            }
            finally
            {
                // Passing false means no exception is thrown if the key is already gone.
                Registry.LocalMachine.DeleteSubKeyTree(hadMozilla ? @"SOFTWARE\Mozilla\Mozilla Firefox" : @"SOFTWARE\Mozilla", false);
                Registry.ClassesRoot.DeleteSubKeyTree(classKey, false);
            }
        }
    }
}
