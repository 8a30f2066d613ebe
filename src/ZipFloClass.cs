/*
 * Compresses a folder tree into a ZIP file with SharpZipLib. ZipFile opens the output stream and
 * hands the folder to zip, which walks it recursively. It writes one entry per file, plus a
 * directory entry for each empty folder, with names relative to the root folder. Finish then
 * completes the archive.
 */
using System;
using System.IO;

using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
namespace JalsaVel
{
    /// <summary>
    /// windosw文件压缩类
    /// </summary>
    public class ZipFloClass
    {
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="strFile">文件文件夹的路径</param>
        /// <param name="strZip">压缩包的路径</param>
        public void ZipFile(string strFile, string strZip)
        {
            // strFile must be non-empty; the trailing separator matters because entry names are
            // cut after the root's last separator.
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
            {
                strFile += Path.DirectorySeparatorChar;
            }

            using (ZipOutputStream s = new ZipOutputStream(File.Create(strZip)))
            {
                // Compression level on SharpZipLib's 0 to 9 scale.
                s.SetLevel(6);
                zip(strFile, s, strFile);
                s.Finish();
            }
        }

        /// <summary>
        /// 递归遍历目录
        /// </summary>
        private void zip(string strFile, ZipOutputStream s, string rootFolder)
        {
            if (strFile[strFile.Length - 1] != Path.DirectorySeparatorChar)
            {
                strFile += Path.DirectorySeparatorChar;
            }
            Crc32 crc = new Crc32();
            string[] filenames = Directory.GetFileSystemEntries(strFile);

            if (filenames.Length == 0) // 空文件夹也写入压缩包
            {
                // Cutting after the root's trailing separator makes names relative, e.g. root
                // "D:\data\" and folder "D:\data\sub\" give "sub\", whose trailing separator marks
                // a directory entry. A file "D:\data\sub\a.txt" becomes "sub\a.txt".
                string tempDir = strFile.Substring(rootFolder.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                ZipEntry dirEntry = new ZipEntry(tempDir);

                dirEntry.DateTime = DateTime.Now;
                s.PutNextEntry(dirEntry);
            }

            foreach (string file in filenames)
            {

                if (Directory.Exists(file))
                {
                    zip(file, s, rootFolder);

                }

                else // 否则直接压缩文件
                {
                    //打开压缩文件
                    FileStream fs = File.OpenRead(file);

                    // Each file is read whole into memory so its size and CRC-32 can be set on the
                    // entry before PutNextEntry writes the header.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);
                    string tempfile = file.Substring(rootFolder.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                    ZipEntry entry = new ZipEntry(tempfile);

                    entry.DateTime = DateTime.Now;
                    entry.Size = fs.Length;

                    fs.Close();

                    crc.Reset();
                    crc.Update(buffer);

                    entry.Crc = crc.Value;
                    s.PutNextEntry(entry);

                    s.Write(buffer, 0, buffer.Length);
                }

            }

        }

    }

}
