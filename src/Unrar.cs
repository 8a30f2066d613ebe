/*
 * Reads a RAR archive entry by entry through a SharpCompress RarReader. Open creates the reader.
 * The caller then repeats ReadHeader to step to each entry and calls Extract for the entries it
 * wants written under DestinationPath. Close disposes the reader. ReadHeader and Extract need a
 * prior Open, because the reader is null before it and after Close.
 */
using System.IO;
using SharpCompress.Common;
using SharpCompress.Readers;
using SharpCompress.Readers.Rar;

namespace JalsaVel
{
    /// <summary>
    /// RAR解压类，通过SharpCompress逐个读取并解压条目
    /// </summary>
    public class Unrar
    {
        public enum OpenMode
        {
            List,
            Extract
        }

        /// <summary>
        /// Set by Open and cleared by Close. Its current entry is the one the last ReadHeader
        /// reached.
        /// </summary>
        private RarReader reader;

        /// <summary>
        /// 解压目标目录
        /// </summary>
        public string DestinationPath { get; set; }

        /// <summary>
        /// 压缩包密码，空字符串表示没有密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 打开压缩包
        /// </summary>
        public void Open(string archivePathName, OpenMode openMode)
        {
            // A null or empty Password is passed as null, so the archive is opened without a
            // password.
            var options = new ReaderOptions { Password = string.IsNullOrEmpty(Password) ? null : Password };
            reader = RarReader.Open(archivePathName, options);
        }

        /// <summary>
        /// 移到下一个条目，没有条目时返回false
        /// </summary>
        public bool ReadHeader()
        {
            return reader.MoveToNextEntry();
        }

        /// <summary>
        /// 将当前条目解压到DestinationPath，保留其目录
        /// </summary>
        public void Extract()
        {
            // Runs before every entry. It does nothing when the folder already exists.
            Directory.CreateDirectory(DestinationPath);
            // ExtractFullPath recreates the entry's folders under DestinationPath, so
            // "sub/inner.txt" lands in DestinationPath/sub. Overwrite replaces files that are
            // already there.
            reader.WriteEntryToDirectory(DestinationPath, new ExtractionOptions { ExtractFullPath = true, Overwrite = true });
        }

        /// <summary>
        /// 关闭压缩包
        /// </summary>
        public void Close()
        {
            // The null check makes a second Close, or a Close before Open, do nothing.
            if (reader != null)
            {
                reader.Dispose();
                reader = null;
            }
        }
    }
}
