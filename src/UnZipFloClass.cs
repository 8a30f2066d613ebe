/*
 * Extracts a ZIP archive into a target folder with SharpZipLib, reading entries in sequence from
 * ZipInputStream. Each entry's directory is recreated under the target folder, and its bytes are
 * copied in 2048-byte chunks. Entries whose folder would resolve outside the target are skipped.
 * Success returns true and any exception returns false, leaving files written so far in place.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace JalsaVel
{
    /// <summary>
    /// Window文件解压类
    /// </summary>
    public class UnZipFloClass
    {
        public bool unZipFile(string TargetFile, string fileDir)

        {

            ZipInputStream s = null;

            FileStream streamWriter = null;

            try

            {

                s = new ZipInputStream(File.OpenRead(TargetFile.Trim()));

                ZipEntry theEntry;

                string path = string.Empty;

                // Every entry folder must start with this full target path. The trailing separator
                // keeps a sibling such as "C:\out2" from matching "C:\out", and an entry named
                // "..\x\a.txt" resolves outside the target and is skipped.
                string baseDir = Path.GetFullPath(fileDir + Path.DirectorySeparatorChar);

                while ((theEntry = s.GetNextEntry()) != null)

                {

                    string directoryName = Path.GetDirectoryName(theEntry.Name);

                   path = (directoryName == string.Empty ? fileDir : (fileDir + Path.DirectorySeparatorChar + directoryName));

                    if (!Path.GetFullPath(path + Path.DirectorySeparatorChar).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))

                    {

                        continue;

                    }

                    if (!Directory.Exists(path))

                    {

                        Directory.CreateDirectory(path);

                    }

                    string fileName = Path.GetFileName(theEntry.Name);

                    if (fileName != string.Empty)

                    {

                        // File.Create overwrites an existing file; reads from s return 0 at the
                        // end of the current entry, which ends the copy loop.
                        streamWriter = File.Create(path + Path.DirectorySeparatorChar + fileName);

                        int size = 2048;

                        byte[] data = new byte[2048];

                        while (true)

                        {

                            size = s.Read(data, 0, data.Length);

                            if (size > 0)

                            {

                                streamWriter.Write(data, 0, size);

                            }

                            else

                            {

                                break;

                            }

                        }

                        streamWriter.Close();

                    }

                }

                return true ;

            }

            catch (Exception)
 
            {   
                return false ; 
            }

            finally

            {
                // Releases the archive and the last output file when extraction fails part way.
                if (streamWriter != null)
                    streamWriter.Close();
                if (s != null)
                    s.Close();
            }

        }

    }

}
