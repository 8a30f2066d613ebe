/*
 * Tests FileManage's file and folder helpers and the ZipFloClass and UnZipFloClass pair. Each test
 * works under a root folder unique to its test instance. Tree builds a small folder with nested
 * files and an empty subfolder, which the zip, copy and move tests reuse. Zip contents are read
 * back directly through SharpZipLib. The unpacking test builds an archive by hand with an entry
 * that climbs out of the destination and checks that nothing lands outside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using JalsaVel;
using Xunit;

namespace JalsaVel.Tests
{
    public class FileJobsTests
    {
        /// <summary>
        /// xUnit creates one instance per test, so each test gets its own root.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "jalsavel-files-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Builds data/a.txt, data/sub/b.txt, data/sub/deeper/c.txt and an empty data/empty folder,
        /// and returns the data path.
        /// </summary>
        string Tree()
        {
            string data = Path.Combine(root, "data");
            Directory.CreateDirectory(Path.Combine(data, "sub", "deeper"));
            Directory.CreateDirectory(Path.Combine(data, "empty"));
            File.WriteAllText(Path.Combine(data, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(data, "sub", "b.txt"), "beta");
            File.WriteAllText(Path.Combine(data, "sub", "deeper", "c.txt"), "gamma");
            return data;
        }

        [Fact]
        public void ZipFileStoresRelativeNamesAndUnZipFileRestoresTree()
        {
            string data = Tree();
            string zip = Path.Combine(root, "out.zip");
            new ZipFloClass().ZipFile(data, zip);
            using (var z = new ICSharpCode.SharpZipLib.Zip.ZipFile(zip))
            {
                // Names are relative to the zipped folder and use forward slashes. The empty
                // folder is stored as its own "empty/" entry. Sorting removes any dependence on
                // the order in which entries were written.
                var names = z.Cast<ZipEntry>().Select(e => e.Name).OrderBy(n => n).ToArray();
                Assert.Equal(new[] { "a.txt", "empty/", "sub/b.txt", "sub/deeper/c.txt" }, names);
            }

            string unz = Path.Combine(root, "unz");
            // Unzipping must recreate the files and the empty folder. A zip that does not exist
            // gives false.
            Assert.True(new UnZipFloClass().unZipFile(zip, unz));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(unz, "a.txt")));
            Assert.Equal("gamma", File.ReadAllText(Path.Combine(unz, "sub", "deeper", "c.txt")));
            Assert.True(Directory.Exists(Path.Combine(unz, "empty")));
            Assert.False(new UnZipFloClass().unZipFile(Path.Combine(root, "none.zip"), unz));
        }

        [Fact]
        public void UncompressSkipsEntriesThatClimbOutAndUpZipUnpacks()
        {
            Directory.CreateDirectory(root);
            string zip = Path.Combine(root, "evil.zip");
            // Writing entries by hand lets a name such as "../escaped.txt" into the archive.
            using (var s = new ZipOutputStream(File.Create(zip)))
            {
                foreach (var name in new[] { "../escaped.txt", "ok.txt", "dir/in.txt" })
                {
                    s.PutNextEntry(new ZipEntry(name));
                    byte[] body = Encoding.UTF8.GetBytes("body of " + name);
                    s.Write(body, 0, body.Length);
                }
            }
            string dest = Path.Combine(root, "dest");
            // Relative to dest, "../escaped.txt" would land in root, which is why the check below
            // looks there.
            FileManage.uncompress(zip, dest);
            Assert.Equal("body of ok.txt", File.ReadAllText(Path.Combine(dest, "ok.txt")));
            Assert.Equal("body of dir/in.txt", File.ReadAllText(Path.Combine(dest, "dir", "in.txt")));
            Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));

            string up = Path.Combine(root, "up");
            // UpZip gets the same archive and must also skip the entry that climbs out.
            FileManage.UpZip(zip, up);
            Assert.Equal("body of dir/in.txt", File.ReadAllText(Path.Combine(up, "dir", "in.txt")));
            Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));
        }

        [Fact]
        public void CopyFolderMirrorsTreeAndDirectoryDeletedRemovesIt()
        {
            string data = Tree();
            string copy = Path.Combine(root, "copy");
            // The copy must include nested files and the empty folder.
            FileManage.CopyFolder(data, copy);
            Assert.Equal("beta", File.ReadAllText(Path.Combine(copy, "sub", "b.txt")));
            Assert.Equal("gamma", File.ReadAllText(Path.Combine(copy, "sub", "deeper", "c.txt")));
            Assert.True(Directory.Exists(Path.Combine(copy, "empty")));

            // DirectoryDeleted gives true both when it removes a folder and when the folder never
            // existed. An empty path gives false.
            Assert.True(FileManage.DirectoryDeleted(copy));
            Assert.False(Directory.Exists(copy));
            Assert.True(FileManage.DirectoryDeleted(Path.Combine(root, "never-made")));
            Assert.False(FileManage.DirectoryDeleted(""));
        }

        [Fact]
        public void MoveFilesTakesMatchingExtensionsAndDeleteFileByExtensionRemovesThem()
        {
            string data = Tree();
            File.WriteAllText(Path.Combine(data, "pic.JPG"), "jpg");
            File.WriteAllText(Path.Combine(data, "note.log"), "log");
            string dest = Path.Combine(root, "moved");
            // The extensions are comma-separated and match without regard to case, so ".jpg" takes
            // pic.JPG. Files that do not match stay in the source.
            FileManage.MoveFiles(data, dest, ".jpg,.png");
            Assert.True(File.Exists(Path.Combine(dest, "pic.JPG")));
            Assert.False(File.Exists(Path.Combine(dest, "a.txt")));
            Assert.True(File.Exists(Path.Combine(data, "a.txt")));

            // ".LOG" removes note.log, so this match also ignores case. A folder that does not
            // exist gives false.
            Assert.True(FileManage.DeleteFileByExtension(data, ".LOG"));
            Assert.False(File.Exists(Path.Combine(data, "note.log")));
            Assert.True(File.Exists(Path.Combine(data, "a.txt")));
            Assert.False(FileManage.DeleteFileByExtension(Path.Combine(root, "none"), ".log"));
        }

        [Fact]
        public void WriteLogAppendsToTodaysFile()
        {
            TestHost.RestoreBaseDirectorySeparator();
            FileManage.WriteLog("登录", "first entry " + root);
            FileManage.WriteLog("登录", "second entry " + root);
            // The log is a file under the base directory's log folder, named by today's date in
            // yyyy-MM-dd form.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            string text = File.ReadAllText(log);
            Assert.Contains("【登录】", text);
            // The first entry must come before the second, which shows that writes append.
            Assert.True(text.IndexOf("first entry " + root) < text.IndexOf("second entry " + root));
        }

        [Fact]
        public void MyUrlDeCodeGuessesUtf8OrGb2312()
        {
            // With no encoding given, bytes that form valid UTF-8 decode as UTF-8. The second
            // input is not valid UTF-8 and is expected to decode as GB2312.
            Assert.Equal("中", FileManage.MyUrlDeCode("%e4%b8%ad", null));
            Assert.Equal("运子", FileManage.MyUrlDeCode("%d4%cb%d7%d3", null));
            Assert.Equal("运子", FileManage.MyUrlDeCode("%d4%cb%d7%d3", Encoding.GetEncoding("GB2312")));
        }

        [Fact]
        public void PlainFileJobs()
        {
            // Assert.Throws matches the exact type, so the empty path must raise a plain
            // Exception.
            Assert.Throws<Exception>(() => FileManage.CreateDirectory(""));
            Assert.True(FileManage.CreateDirectory(root));
            Assert.True(FileManage.CreateDirectory(Path.Combine(root, "one")));
            Assert.Equal(new[] { "one" }, FileManage.GetDirectorys(root).Select(d => d.Name).ToArray());

            Assert.True(FileManage.WriteFile(root, "u.txt", "中文\nline2", false));
            // Two overloads are used: a folder plus a file name, or one full path.
            Assert.True(FileManage.WriteFile(Path.Combine(root, "d.txt"), "plain", true));
            Assert.True(FileManage.Exist(Path.Combine(root, "u.txt")));
            Assert.True(FileManage.GetModifyTime(Path.Combine(root, "u.txt")));
            Assert.False(FileManage.GetModifyTime(Path.Combine(root, "none.txt")));
            // The size in bytes: a byte-order mark, two three-byte characters and six more bytes.
            Assert.Equal(15, FileManage.GetFileSize(Path.Combine(root, "u.txt")));
            Assert.Equal("中文\nline2", FileManage.ReadFile(root, "u.txt", false));
            // A file that another stream holds open for reading can still be read.
            using (File.OpenRead(Path.Combine(root, "d.txt")))
                Assert.Equal("plain", FileManage.ReadFile(Path.Combine(root, "d.txt"), true));
            // An empty folder with a full path as the name still reads the file.
            Assert.Equal("plain", FileManage.ReadFile("", Path.Combine(root, "d.txt"), true));
            // A missing file reads as "", while GetFileLines gives null for it.
            Assert.Equal("", FileManage.ReadFile(Path.Combine(root, "none.txt"), false));
            Assert.Equal(new[] { "plain" }, FileManage.GetFileLines(Path.Combine(root, "d.txt")).ToArray());
            Assert.Null(FileManage.GetFileLines(Path.Combine(root, "none.txt")));
            // Writing into a folder that does not exist gives false rather than creating it.
            Assert.False(FileManage.WriteFile(Path.Combine(root, "no", "dir.txt"), "x", false));

            Assert.True(FileManage.DeleteFile(Path.Combine(root, "d.txt")));
            Assert.False(FileManage.Exist(Path.Combine(root, "d.txt")));
        }

        [Fact]
        public void SetConfigThenGetConfig()
        {
            // A GUID key starts unset even if earlier runs stored other keys.
            string key = "jalsavel-test-" + Guid.NewGuid().ToString("N");
            Assert.Equal("", FileManage.GetConfig(key));
            FileManage.SetConfig(key, "one");
            // The second SetConfig on the same key overwrites the first.
            FileManage.SetConfig(key, "two");
            Assert.Equal("two", FileManage.GetConfig(key));
        }
    }

    public class GeneralAndHardIdTests
    {
        [Fact]
        public void GenericRandomStaysBelowMax()
        {
            // With a maximum of 3, 200 draws must each fall in 0 to 2. A maximum of 0 gives 0.
            for (int i = 0; i < 200; i++)
                Assert.InRange(General.GenericRandom(3), 0, 2);
            Assert.Equal(0, General.GenericRandom(0));
        }

        [Fact]
        public void MacAndStringIds()
        {
            string mac = new HardID().GetMAC();
            // The MAC is 12 uppercase hex digits with no separators. String ids are lowercase hex,
            // and two calls must differ.
            Assert.Matches("^[0-9A-F]{12}$", mac);
            string a = HardID.GenerateStringID(), b = HardID.GenerateStringID();
            Assert.Matches("^[0-9a-f]+$", a);
            Assert.NotEqual(a, b);
        }
    }
}
