using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;

namespace JalsaVel
{
    /// <summary>
    /// 文件管理类
    /// </summary>
    public class FileManage
    {
        #region Ini文件读写
        [DllImport("kernel32")]
        public static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault,
                                                         StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32")]
        public static extern int WritePrivateProfileString(string lpApplicationName, string lpKeyName, string lpString,
                                                           string lpFileName);

        /// <summary>
        /// 读取Ini文件中的字符串
        /// </summary>
        /// <param name="section">段落名称</param>
        /// <param name="key">键</param>
        /// <param name="def">默认值</param>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public static string ReadString(string section, string key, string def, string fileName)
        {
            // The returned value is cut to the 1024-character buffer, so longer INI values come
            // back truncated.
            var sb = new StringBuilder(1024);
            GetPrivateProfileString(section, key, def, sb, sb.Capacity, fileName);
            return sb.ToString();
        }
        #endregion

        #region 文件夹操作
        /// <summary>
        /// 删除文件夹下所有扩展名为Extension的文件
        /// </summary>
        /// <param name="path">删除路径</param>
        /// <param name="Extension">扩展名</param>
        /// <returns></returns>
        public static bool DeleteFileByExtension(string path, string Extension)
        {
            try
            {
                var sourceFolder = new DirectoryInfo(path); //源目录
                var fileinfo = sourceFolder.GetFiles();
                foreach (FileInfo file in fileinfo)
                {
                    // The extension is compared case-insensitively and must include the leading
                    // dot, e.g. ".log".
                    if (file.Extension.ToLower() == Extension.ToLower())
                    {
                        file.Delete();
                    }
                }

                // Only files directly in the folder are removed; subfolders are left as they are,
                // and any failure part way leaves earlier deletions done.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool Exist(string path)
        {
            return File.Exists(path);
        }
        /// <summary>
        /// 文件是否在今天更新过
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool GetModifyTime(string path)
        {
            if (!File.Exists(path))
                return false;

            var f = new FileInfo(path);
            var time = f.LastWriteTime;
            // Compares calendar dates in local time only, so a file written at 23:59 yesterday
            // counts as not updated today.
            if (time.Date < DateTime.Now.Date)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static int GetFileSize(string path)
        {
            var fileSize = 0;
            try
            {
                using (var streamReader = new StreamReader(path, Encoding.UTF8))
                {
                    // The size in bytes, read from the stream without reading the file. A missing
                    // or unreadable file gives 0.
                    fileSize = (int)streamReader.BaseStream.Length;
                    streamReader.Close();
                }
            }
            catch (Exception)
            {
            }
            return fileSize;
        }

        /// <summary>
        /// 创建文件夹
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool CreateDirectory(string Path)
        {
            if (string.IsNullOrEmpty(Path))
            {
                // A null or empty path throws instead of returning false, unlike the other
                // failures here.
                throw new Exception();
            }
            if (Directory.Exists(Path))
            {
                return true;
            }
            try
            {
                Directory.CreateDirectory(Path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static bool DirectoryDeleted(string Path)
        {
            try
            {
                if (string.IsNullOrEmpty(Path))
                {
                    throw new Exception();
                }
                if (!Directory.Exists(Path))
                {
                    return true;
                }
                // DeleteFolderTree removes the contents and, when it can, the folder itself, so the folder
                // may already be gone by the next check; Directory.Delete below only runs if some
                // part was left, and it throws on a non-empty folder, which becomes false.
                DeleteFolderTree(Path);
                if (!Directory.Exists(Path))
                {
                    return true;
                }
                Directory.Delete(Path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Depth-first removal: subfolders are handled before this folder's files, and then the
        /// folder itself is deleted; any error is swallowed, so the caller has to check whether the
        /// folder still exists.
        /// </summary>
        private static void DeleteFolderTree(string FolderName)
        {
            var directory = new DirectoryInfo(FolderName);
            var subFolders = directory.GetDirectories();
            try
            {
                for (var i = 0; i < subFolders.Length; i++)
                {
                    subFolders[i].Attributes = FileAttributes.Normal;
                    // The subfolder name is appended for the recursive call and then cut back at
                    // the last separator, so FolderName points at this folder again before the
                    // next iteration.
                    FolderName = FolderName + Path.DirectorySeparatorChar + subFolders[i].Name;
                    DeleteFolderTree(FolderName);
                    FolderName = FolderName.Substring(0, FolderName.LastIndexOf(Path.DirectorySeparatorChar));
                }
                try
                {
                    var files = directory.GetFiles();
                    foreach (var item in files)
                    {
                        item.Attributes = FileAttributes.Normal;
                        File.Delete(directory + Path.DirectorySeparatorChar.ToString() + item.Name);
                    }
                    // Runs only when every file was deleted without throwing; otherwise the folder
                    // stays and the caller's Directory.Delete reports the failure.
                    Directory.Delete(FolderName);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 移动文件夹下的所有文件

        /// <summary>
        /// 剪切文件夹下的所有文件到指定文件夹
        /// </summary>
        /// <param name="path">文件夹全路径</param>
        /// <param name="dest">移动到目标文件夹</param>
        public static void MoveFiles(string path, string dest, string extends)
        {
            try
            {
                var sourceFolder = new DirectoryInfo(path); //源目录
                var fileinfo = sourceFolder.GetFiles();

                foreach (FileInfo file in fileinfo)
                {
                    // This is a substring test on the extensions string, so ".jpg,.png" matches
                    // ".jpg"; an empty string moves every file, and only it moves a file without an
                    // extension.
                    if ((file.Extension != "" && extends.Contains(file.Extension.ToLower())) || extends == "")
                    {
                        // File.Move will not overwrite, so an existing target file is deleted
                        // first.
                        if (File.Exists(dest + Path.DirectorySeparatorChar + file.Name))
                        {
                            File.Delete(dest + Path.DirectorySeparatorChar + file.Name);
                        }
                        // Called inside the loop so the target folder is created only when at
                        // least one file matches.
                        CreateDirectory(dest);
                        File.Move(file.FullName, dest + Path.DirectorySeparatorChar + file.Name);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 获取目录下所有文件夹
        /// <summary>
        /// 获取目录下所有文件夹
        /// </summary>
        /// <param name="path">文件夹全路径</param>
        public static DirectoryInfo[] GetDirectorys(string path)
        {
            return new DirectoryInfo(path).GetDirectories();
        }

        #endregion

        #region UnRar
        [ThreadStatic]
        private static Unrar _unrar;

        /// <summary>
        /// 解压rar电影文件到指定目录
        /// </summary>
        /// <param name="inpath">电影rar路径</param>
        /// <param name="outpath">解压后文件路径</param>
        /// <returns></returns>
        public static bool UnRar(string inpath, string outpath)
        {
            if (inpath == null)
            {
                throw new ArgumentNullException("inpath");
            }
            if (outpath == null)
            {
                throw new ArgumentNullException("outpath");
            }
            try
            {
                // Kept in a field of each thread's own, so concurrent calls on other threads do not
                // share one instance.
                _unrar = new Unrar { DestinationPath = outpath, Password = "" };

                _unrar.Open(inpath, Unrar.OpenMode.Extract);

                // Each ReadHeader moves to the next entry; Extract writes it under
                // DestinationPath, and the loop ends when there are no headers left.
                while (_unrar.ReadHeader())
                {
                    _unrar.Extract();
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                // Close runs on both success and failure, so the archive handle is released even
                // when extraction throws.
                if (_unrar != null)
                    _unrar.Close();
            }
            return true;
        }
        #endregion

        #region 通过执行系统命令
        public enum ShowCommands : int
        {
            SW_HIDE = 0,

            SW_SHOWNORMAL = 1,

            SW_NORMAL = 1,

            SW_SHOWMINIMIZED = 2,

            SW_SHOWMAXIMIZED = 3,

            SW_MAXIMIZE = 3,

            SW_SHOWNOACTIVATE = 4,

            SW_SHOW = 5,

            SW_MINIMIZE = 6,

            SW_SHOWMINNOACTIVE = 7,

            SW_SHOWNA = 8,

            SW_RESTORE = 9,

            SW_SHOWDEFAULT = 10,

            SW_FORCEMINIMIZE = 11,

            SW_MAX = 11
        }

        [DllImport("shell32.dll")]
        private static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);
        /// <summary>
        /// 通过系统外壳打开文件夹
        /// </summary>
        /// <param name="FolderPath"></param>
        public static void openFolderExec(string FolderPath)
        {
            // Opens the path with its shell verb; the return value is ignored, so a missing folder
            // fails silently.
            ShellExecute(IntPtr.Zero, "open", FolderPath, "", "", ShowCommands.SW_RESTORE);
        }

        /// <summary>
        /// 打开文件夹
        /// </summary>
        /// <param name="FolderPath"></param>
        public static void openFolder(string FolderPath)
        {
            var p = new Process
            {
                StartInfo =
                {
                    FileName =
                        @"C:\Program Files\Internet Explorer\iexplore.exe"
                }
            };
            p.StartInfo.Arguments = FolderPath;
            p.Start();
            // Moves the main window once the new process has created it and waits for input.
            p.WaitForInputIdle();
            MoveWindow(p.MainWindowHandle, 100, 200, 800, 600, true);
        }
        [DllImport("user32.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        #endregion

        #region 操作Config文件信息
        /// <summary>
        ///  添加/修改配置文件内容
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetConfig(string key, string value)
        {
            var oConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            if (oConfig.AppSettings.Settings[key] != null)
            {
                oConfig.AppSettings.Settings[key].Value = value;
            }
            else
            {
                oConfig.AppSettings.Settings.Add(key, value);
            }
            // Only changed sections are written back; RefreshSection then drops the cached
            // appSettings so later ConfigurationManager.AppSettings reads see the new value.
            oConfig.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        /// <summary>
        /// 获取配置文件内容
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetConfig(string key)
        {
            var value = string.Empty;
            var oConfig =
                ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);
            // A missing key gives an empty string, so it cannot be told apart from a key stored
            // with an empty value.
            if (oConfig.AppSettings.Settings[key] != null)
            {
                value = oConfig.AppSettings.Settings[key].Value;
            }
            return value;
        }
        #endregion


        #region 文本
        /// <summary>
        /// 将编码为uri字符串转化为非编码形式
        /// 比如：%d4%cb%d7%d3转函数为“运子”
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string MyUrlDeCode(string str, Encoding encoding)
        {
            if (encoding == null)
            {
                // Guesses the encoding by round-tripping: if decoding as UTF-8 and encoding again
                // reproduces the upper-cased input, the input was UTF-8; otherwise GB2312 is
                // assumed.
                Encoding utf8 = System.Text.Encoding.UTF8;
                //首先用utf-8进行解码
                var code = HttpUtility.UrlDecode(str.ToUpper(), utf8);
                //将已经解码的字符再次进行编码
                var encode = HttpUtility.UrlEncode(code, utf8).ToUpper();
                // Both sides are upper-cased, so lower-case escapes such as "%e4" match too.
                if (str.ToUpper() == encode)
                    encoding = System.Text.Encoding.UTF8;
                else
                    encoding = System.Text.Encoding.GetEncoding("GB2312");
            }
            return HttpUtility.UrlDecode(str, encoding);
        }

        /// <summary>
        /// 写入操作日志到文本
        /// </summary>
        /// <param name="category">操作类型</param>
        /// <param name="content">日志内容</param>
        public static void WriteLog(string category, string content)
        {
            if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + "log"))
            {
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "log");
            }
            // One file per local day, for example 2024-05-01.txt in log, appended to across all calls
            // that day.
            var logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, 
                "log" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // Each entry is the timestamp with the category in 【】 brackets, then a line with the
            // content followed by a blank line.
            var text = string.Format("{0}【{1}】\r\n 内容：{2}{3}\r\n",
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ss"), category, content,
              Environment.NewLine);
            File.AppendAllText(logPath, text);
        }
        #endregion

        #region 文件

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="FileName">指定的文件名</param>
        /// <returns></returns>
        public static bool DeleteFile(string FileName)
        {
            try
            {
                File.Delete(FileName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取某一文件中的所有行
        /// </summary>
        /// <param name="FileName">指定的文件名</param>
        public static List<string> GetFileLines(string FileName)
        {
            var list = new List<string>();

            try
            {
                var line = "";    //文件的一行内容

                using (var streamReader = new StreamReader(FileName, Encoding.Default))
                {
                    // Encoding.Default is the system ANSI code page, so UTF-8 files without a BOM
                    // may decode wrongly; a read failure returns null rather than an empty list.
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        list.Add(line);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return list;
        }

        /// <summary>
        /// Read File
        /// </summary>
        /// <param name="FilePath">FilePath</param>
        /// <param name="FileName">FileName</param>
        /// <param name="bEncoding">true GB2312 / UTF8</param>
        /// <returns></returns>
        public static string ReadFile(string FilePath, string FileName, bool bEncoding)
        {
            if (FilePath == null)
            {
                throw new ArgumentNullException("FilePath");
            }
            if (FileName == null)
            {
                throw new ArgumentNullException("FileName");
            }
            // By this point FilePath is not null, so this only catches the empty string, which
            // means FileName is used as a full path.
            if (string.IsNullOrEmpty(FilePath))
            {
                return ReadFile(FileName, bEncoding);
            }
            return ReadFile(Path.Combine(FilePath, FileName), bEncoding);
        }

        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="FileName">FileName</param>
        /// <param name="bEncoding">true GB2312 / UTF8</param>
        /// <returns></returns>
        public static string ReadFile(string FileName, bool bEncoding)
        {
            try
            {
                using (var fs = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                {
                    // true selects Encoding.Default, the system ANSI code page, not GB2312 as
                    // such; it is GB2312 only on systems set to that code page.
                    using (var sw = new StreamReader(fs, bEncoding ? Encoding.Default : Encoding.UTF8))
                    {
                        return sw.ReadToEnd();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing file, gives an empty string, which cannot be
                // told apart from an empty file.
                return "";
            }
        }

        /// <summary>
        /// 写文本文件
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="FileName"></param>
        /// <param name="Content"></param>
        /// <param name="bEncoding">true GB2312 / UTF8</param>
        /// <returns></returns>
        public static bool WriteFile(string FilePath, string FileName, string Content, bool bEncoding)
        {
            if (FilePath == null)
            {
                throw new ArgumentNullException("FilePath");
            }
            if (FileName == null)
            {
                throw new ArgumentNullException("FileName");
            }
            if (Content == null)
            {
                throw new ArgumentNullException("Content");
            }
            if (string.IsNullOrEmpty(FilePath))
            {
                return WriteFile(FileName, Content, bEncoding);
            }
            return WriteFile(Path.Combine(FilePath, FileName), Content, bEncoding);
        }

        /// <summary>
        /// 写文本文件
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="Content"></param>
        /// <param name="bEncoding">true GB2312 / UTF8</param>
        /// <returns></returns>
        public static bool WriteFile(string FileName, string Content, bool bEncoding)
        {
            try
            {
                // FileMode.Create truncates an existing file, so the old content is lost even if
                // the write then fails.
                using (var fs = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    // UTF8 here writes a byte-order mark at the start of the file.
                    using (var sw = new StreamWriter(fs, bEncoding ? Encoding.Default : Encoding.UTF8))
                    {
                        sw.Write(Content);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 压缩

        /// <summary>
        /// 解压ZIP方法
        /// </summary>
        /// <param name="source">zip路径</param>
        /// <param name="destination">解压路径</param>
        public static void uncompress(string source, string destination)
        {
            // The trailing separator makes the root end in a separator, so a sibling folder whose
            // name merely starts with the destination name does not pass the prefix test in
            // IsInsideFolder.
            var rootPath = Path.GetFullPath(destination + Path.DirectorySeparatorChar);
            using (var zipInputStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(source)))
            {
                ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
                while ((theEntry = zipInputStream.GetNextEntry()) != null)
                {
                    // Entries whose resolved path falls outside the destination root are skipped
                    // silently rather than failing the whole archive, so a partly extracted folder
                    // is a normal outcome.
                    if (!IsInsideFolder(rootPath, destination + Path.DirectorySeparatorChar + theEntry.Name))
                    {
                        continue;
                    }
                    string FileName = Path.GetFileName(theEntry.Name);
                    var DirectoryName = Path.GetDirectoryName(theEntry.Name);
                    if (!Directory.Exists(destination + Path.DirectorySeparatorChar + DirectoryName))
                    {
                        Directory.CreateDirectory(destination + Path.DirectorySeparatorChar + DirectoryName);
                    }
                    if (FileName != String.Empty)
                    {
                        // The file is opened with the whole entry (its full name) appended to the
                        // destination, so nested entry paths land in the folders created just
                        // above; an existing file of the same name is overwritten.
                        using (var streamWriter = new FileStream(destination + Path.DirectorySeparatorChar + theEntry, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                        {
                            // Copies the entry in 2048-byte chunks until Read returns 0, which marks
                            // the end of the current entry rather than of the archive.
                            int size = 2048;
                            var data = new byte[2048];
                            while (true)
                            {
                                size = zipInputStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

            }
        }

        private static bool IsInsideFolder(string rootPath, string path)
        {
            // Root and candidate both get exactly one trailing separator so the StartsWith
            // comparison is made on whole folder names, e.g. "/out/" does not match
            // "/output/x".
            var root = rootPath.TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            // Paths with invalid characters, or a colon anywhere from the third character on, are
            // refused before GetFullPath runs, since GetFullPath would throw on the first and a
            // colon there can name an alternate data stream.
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || path.IndexOf(':', Math.Min(path.Length, 2)) >= 0)
            {
                return false;
            }
            // GetFullPath collapses ".." segments, so an entry such as "../x.txt" resolves above
            // the root and fails the prefix check.
            var full = Path.GetFullPath(path).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
            // The comparison ignores case because Windows paths are case-insensitive.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 解压ZIP方法
        /// </summary>
        /// <param name="source">zip路径</param>
        /// <param name="destination">解压路径</param>
        public static void UpZip(string source, string destination)
        {
            UnZipFloClass unZipClass = new UnZipFloClass();
            unZipClass.unZipFile(source, destination);
        }
        #endregion

        #region 复制文件
        /// <summary>
        /// 将指定文件夹下面的所有内容copy到目标文件夹下面　　　
        /// </summary>
        /// <param name="strFromPath">原文件夹</param>
        /// <param name="strToPath">目标文件夹</param>
        public static void CopyFolder(string strFromPath, string strToPath)
        {
            // A missing source folder is created empty, so the copy then succeeds with nothing
            // copied.
            if (!Directory.Exists(strFromPath))
            {
                Directory.CreateDirectory(strFromPath);
            }
            if (!Directory.Exists(strToPath))
            {
                Directory.CreateDirectory(strToPath);
            }

            //获取源文件下所有的文件 
            string[] fileList = Directory.GetFiles(strFromPath);
            for (int i = 0; i < fileList.Length; i++)
            {
                string name = fileList[i].Substring(
                                fileList[i].LastIndexOf(Path.DirectorySeparatorChar) + 1,
                                fileList[i].Length - fileList[i].LastIndexOf(Path.DirectorySeparatorChar) - 1);
                // Existing target files are overwritten.
                File.Copy(fileList[i], strToPath + Path.DirectorySeparatorChar + name, true);
            }

            //获取源文件下所有的目录文件 
            var dir = new DirectoryInfo(strFromPath);
            var directory = dir.GetDirectories();
            for (var i = 0; i < directory.Length; i++)
            {
                // Recurses with the subfolder name appended to both source and target, so the
                // whole tree is mirrored.
                var path = strFromPath + Path.DirectorySeparatorChar + directory[i].Name;
                //存放目标文件的字符串 
                CopyFolder(path, strToPath + Path.DirectorySeparatorChar + path.Substring(
                                                        path.LastIndexOf(Path.DirectorySeparatorChar) + 1,
                                                        path.Length - path.LastIndexOf(Path.DirectorySeparatorChar) - 1));
                //递归调用自己，绑定源文件地址和目标文件地址 
            }
        }


        #endregion
    }

    /// <summary>
    /// get请求参数结构体
    /// </summary>
    public class RequestParam
    {
        /// <summary>
        /// POST请求方式(true-post,false-get)
        /// </summary>
        public bool bPost;

        /// <summary>
        /// POST请求的内容，请求方式
        /// </summary>
        public string pPostData;

        /// <summary>
        /// POST请求内容数组格式长度，如果post内容是文本格式，那么此参数不用设置
        /// </summary>
        public int uiPostLen;

        /// <summary>
        /// 请求需要的referer参数
        /// </summary>
        public string pReferer;

        /// <summary>
        /// 请求需要附加的请求头
        /// </summary>
        public string pAttachHeader;

        /// <summary>
        /// 请求是否需要阻塞
        /// </summary>
        public bool bBlock;

        /// <summary>
        /// 阻塞模式超时时间
        /// </summary>
        public int uiTimeout;
    }
}
