using System;
using System.Net;
using System.IO;
using System.ComponentModel;

namespace JalsaVel
{
    /// <summary>
    /// Downloads run synchronously through WebRequest. The WebClient event handlers are empty.
    /// </summary>
    public class HttpGetFile
    {

        private object thisLock;
        private WebClient client;

        /// <summary>
        /// 文件名称
        /// </summary>
        private string fileName;

        /// <summary>
        /// 存储目录
        /// </summary>
        public string DPath;
        /// <summary>
        /// 相应目录标签
        /// </summary>
        public string ModelTagPath;

        /// <summary>
        /// initialize a new instance of the HttpGetFile class
        /// </summary>
        public HttpGetFile()
        {
            thisLock = new object();
            client = new WebClient();
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);

            // Uses the system default proxy with empty credentials.
            client.Proxy = WebRequest.DefaultWebProxy;
            client.Proxy.Credentials = new NetworkCredential();
        }

        /// <summary>
        /// client_s the download file completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.ComponentModel.AsyncCompletedEventArgs"/> instance containing the event data.</param>
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {

        }

        #region ZIP下载
        #region Method
        /// <summary>
        /// the method is to download wanted file
        /// </summary>
        /// <param name="sender">object</param>
        public bool StartDownloadZIP(object sender)
        {
            // The lock serializes downloads on one instance, because fileName is a shared field.
            lock (thisLock)
            {
                // sender must be an object[] with the URL at index 0 and the target directory at
                // index 1. This fits a thread-start callback taking one object.
                object[] o = (object[])sender;

                string url = o[0].ToString();//Url
                // Only the last URL segment is kept. Empty, "." and ".." are rejected so the name
                // cannot be empty or point at a directory.
                fileName = Path.GetFileName(url.Substring(url.LastIndexOf("/") + "/".Length));
                string path = o[1].ToString();
                if (string.IsNullOrEmpty(fileName) || fileName == "." || fileName == "..")
                {
                    return false;
                }

                WebRequest req = WebRequest.Create(url);

                try
                {
                    WebResponse response = req.GetResponse();

                    // ContentLength is -1 when the server omits it, as in a chunked response; the
                    // loop then reads to the end of the stream, and only a length of 0 skips it.
                    long totalLength = response.ContentLength;

                    Stream stream = response.GetResponseStream();
                    byte[] contentByte = new byte[4096];
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    FileStream fs = new FileStream(path + Path.DirectorySeparatorChar + fileName, FileMode.Create, FileAccess.Write);
                    // The loop exits only when Read returns 0 at the end of the stream.
                    while (totalLength != 0)
                    {
                        int readLength = stream.Read(contentByte, 0, contentByte.Length);
                        if (readLength == 0)
                            break;
                        fs.Write(contentByte, 0, readLength);
                    }
                    stream.Close();
                    fs.Close();
                    return true;
                }
                catch (WebException)
                {
                    return false;
                }
                   
            }
        }
        #endregion

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            
        }
        #endregion
    }
}
