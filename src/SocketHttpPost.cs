/*
 * Sends HTTP requests and file uploads and returns the response or an error message as text, so
 * callers tell success from failure by inspecting the returned string. WebRequest parses a plain
 * http URL into host, port and path, and builds the request head by hand. It opens a TCP
 * connection through the array overload of ConnectSocket, sends the head and optionally a separate
 * body, then reads until the server closes the socket. MyUploader instead uses HttpWebRequest to
 * stream one file as a multipart POST whose total length is computed in advance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;

namespace JalsaVel
{
    #region Socket相关


    public class SocketHttpPost
    {
        //Socket 连接函数（域名情形）
        /// <summary>
        /// Socket 连接函数（域名情形）
        /// </summary>
        /// <param name="server">域名</param>
        /// <param name="port">端口</param>
        /// <returns>返回是否连接成功</returns>
        private static Socket ConnectSocket(string server, Int32 port)
        {
            Socket returnSocket = null;

            IPHostEntry hostEntry = null;

            // Get host related information.
            hostEntry = Dns.GetHostEntry(server);

            // Loop through the AddressList to obtain the supported AddressFamily. This is to avoid
            // an exception that occurs when the host IP Address is not compatible with the address family
            // (typical in the IPv6 case).
            foreach (IPAddress address in hostEntry.AddressList)
            {
                IPEndPoint ipe = new IPEndPoint(address, port);
                Socket tempSocket =
                    new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                // Connect throws a SocketException when an attempt fails, and nothing here catches
                // it, so the exception leaves the method; the else branch runs only when Connect
                // returns without the socket being connected.
                tempSocket.Connect(ipe);

                if (tempSocket.Connected)
                {
                    returnSocket = tempSocket;
                    break;
                }
                else
                {
                    continue;
                }
            }
            // Null is returned when the address list is empty or no socket ended up connected.
            return returnSocket;
        }


        /// <summary>
        /// Socket 连接函数（IPv4地址情形）
        /// </summary>
        /// <param name="IPPort"></param>
        /// <returns>返回是否连接成功</returns>
        public static Socket ConnectSocket(string[] IPPort)
        {
            Socket returnSocket = null;
            Socket tempSocket = null;
            try
            {
                // IPAddress.Parse accepts only a literal address, and a FormatException from it or
                // from Convert.ToInt32 is not caught here, so a host name or a bad port reaches
                // the caller as an exception.
                IPEndPoint endpoint = new IPEndPoint(System.Net.IPAddress.Parse(IPPort[0]), Convert.ToInt32(IPPort[1]));
                tempSocket = new Socket(endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                tempSocket.Connect(endpoint);
                if (tempSocket.Connected)
                { returnSocket = tempSocket; }
            }
            catch (SocketException)
            {
                // A failed connection closes the socket and leaves returnSocket null, which
                // WebRequest turns into its no-connection message.
                if (tempSocket != null)
                    tempSocket.Close();
            }
            return returnSocket;
        }


        //Webrequest函数

        /// <summary>
        /// Webrequest真正实现函数
        /// </summary>
        /// <param name="strURL">请求地址</param>
        /// <param name="pRP">请求参数</param>
        /// <returns>请求结果</returns>
        public static string WebRequest(string strURL, RequestParam pRP)
        {
            Int32 port = 80; //请求端口号(默认为80，后面可修改)
            string strIP = "";  //请求IP
            string strPath = "";  //请求路径
            //获取IP地址、端口号和请求路径
            if (string.Compare(strURL.Substring(0, 7), "http://") != 0)
            {
                return "无效地址！";
            }
            int colonIndex = strURL.IndexOf(':', 8);
            int slashIndex = strURL.IndexOf('/', 8);
            if (colonIndex == -1 && slashIndex == -1)
            {
                strIP = strURL.Substring(7);
                strPath = "/";
            }
            else if (slashIndex != -1)
            {
                // A colon after the first slash belongs to the path, so the port stays 80 and the
                // host runs up to the slash.
                if (colonIndex != -1 && slashIndex > colonIndex)
                {
                    strIP = strURL.Substring(7, colonIndex - 7);
                    port = Convert.ToInt32(strURL.Substring(colonIndex + 1, slashIndex - 1 - colonIndex));
                }
                else
                {
                    strIP = strURL.Substring(7, slashIndex - 7);
                }
                strPath = strURL.Substring(slashIndex);
            }
            else if (colonIndex != -1)
            {
                strIP = strURL.Substring(7, colonIndex - 7);
                port = Convert.ToInt32(strURL.Substring(colonIndex + 1));
                strPath = "/";
            }

            //构建报文头：Request行、Request Header
            string httpgetstringfull;
            // bNeedPost marks a body that goes out in a second Send after the head instead of
            // being appended to the head string.
            bool bNeedPost = false;
            // When pRP is given, Content-Length is always written from the byte length of
            // pPostData, even for GET.
            if (pRP != null)
            {
                //若有请求参数，构建POST请求报文
                httpgetstringfull = (pRP.bPost == true ? "POST " : "GET ");//从实参赋值、构建
                httpgetstringfull += strPath;//合并其余部分
                httpgetstringfull += " HTTP/1.1\r\n";
                httpgetstringfull += "Accept: */*\r\n";
                httpgetstringfull += "Host: ";
                httpgetstringfull += strIP;
                httpgetstringfull += "\r\n";
                httpgetstringfull += "Connection: Close\r\n";
                httpgetstringfull += "User-Agent:Mozilla/4.0(compatible;MSIE 9.0;Windows NT 5.1;SV1)\r\n";
                httpgetstringfull += "Content-Length:";

                string strPostLen = String.Format("{0:D}\r\n\r\n", Encoding.Default.GetByteCount(pRP.pPostData));
                httpgetstringfull += strPostLen;

                if (pRP.pPostData.Length != 0)//若有Post数据，
                {
                    // Example: with three characters of post data and uiPostLen 1024 the body is
                    // sent separately; with uiPostLen 2 it is appended to the head. A uiPostLen of
                    // 0 always leads to appending, since the data length is non-zero here.
                    if (pRP.pPostData.Length <= pRP.uiPostLen)//若Post数据小于Post长度，则转为下一次交互中
                    {
                        bNeedPost = true;
                    }
                    else//若Post数据大于Post长度，则构建包含Post数据的端口头
                    {
                        httpgetstringfull += pRP.pPostData;
                    }
                }
            }
            else //若无请求参数，构建GET请求报文
            {
                // Without a RequestParam no Content-Length is written, and the head ends with the
                // blank line after User-Agent.
                httpgetstringfull = "GET ";
                httpgetstringfull += strPath;
                httpgetstringfull += " HTTP/1.1\r\n";
                httpgetstringfull += "Accept: */*\r\n";
                httpgetstringfull += "Host: ";
                httpgetstringfull += strIP;
                httpgetstringfull += "\r\n";
                httpgetstringfull += "Connection: Close\r\n";
                httpgetstringfull += "User-Agent:Mozilla/4.0(compatible;MSIE 9.0;Windows NT 5.1;SV1)\r\n\r\n";
            }

            //发送报文：
            //发送缓冲区内首次发送请求报文头（含请求参数）

            int datalength = httpgetstringfull.Length;
            int totalbytes = 0;
            byte[] arrayByte = Encoding.Default.GetBytes(httpgetstringfull);
            //建立Socket连接
            Socket connectedSocket = ConnectSocket(new string[] { strIP, port.ToString() });
            // Passing strIP to the array overload means the URL host must be a literal IP address.
            if (connectedSocket == null)
            {
                return "无连接";
            }

            try
            {
                do
                {
                    // Every pass sends the whole array from its start; the loop stops once the
                    // counted bytes reach datalength, the head's character count.
                    int sendBytes = connectedSocket.Send(arrayByte, arrayByte.Length, SocketFlags.None);
                    totalbytes += sendBytes;
                } while (totalbytes < datalength);
            }
            catch (SocketException ex)
            {
                // Socket errors are returned as text after the connection is closed, rather than
                // thrown.
                Console.WriteLine("Exception:{0}  errorcode:{1}", ex.Message, ex.ErrorCode);
                connectedSocket.Close();
                return ex.Message + " errorcode " + ex.ErrorCode.ToString();

            }

            //构建报文体（POST数据部分）
            if (bNeedPost == true && pRP != null && pRP.pPostData.Length != 0 && pRP.uiPostLen != 0)
            {
                totalbytes = 0;
                try
                {
                    do
                    {
                        //发送POST报文体
                        // Each pass sends what is left of the body, so it goes out once.
                        arrayByte = Encoding.Default.GetBytes(pRP.pPostData);
                        int sendBytes = connectedSocket.Send(arrayByte, totalbytes, arrayByte.Length - totalbytes, SocketFlags.None);
                        totalbytes += sendBytes;
                    } while (totalbytes < arrayByte.Length);
                }
                catch (SocketException ex)
                {
                    Console.WriteLine("Exception:{0}  errorcode:{1}", ex.Message, ex.ErrorCode);
                    connectedSocket.Close();
                    return ex.Message + " errorcode " + ex.ErrorCode.ToString();

                }
            }
            //发送结束



            //接收Socket返回
            int rcvBytes = 0;
            List<byte> all = new List<byte>();
            String strResult = "\r\n" + strIP + "的回应：\r\n";
            byte[] receiveArray = new byte[4096];

            try
            {
                // Receive returns 0 once the server closes the connection; the Connection: Close
                // header asks it to do so after the response, which ends this loop.
                do
                {
                    //reads eventually incoming data from the wanted host
                    rcvBytes = connectedSocket.Receive(receiveArray, receiveArray.Length, SocketFlags.None);
                    byte[] tmpArray = new byte[rcvBytes];
                    Array.Copy(receiveArray, 0, tmpArray, 0, rcvBytes);
                    all.AddRange(tmpArray);

                    receiveArray = new byte[4096];
                } while (rcvBytes > 0);
            }
            catch (SocketException ex)
            {
                Console.WriteLine("Exception:{0}  errorcode:{1}", ex.Message, ex.ErrorCode);
                connectedSocket.Close();
                return ex.Message + " errorcode " + ex.ErrorCode.ToString();
            }
            connectedSocket.Close();
            byte[] array = all.ToArray();
            // The reply bytes, headers included, are decoded as UTF-8 only after all have arrived,
            // so a multi-byte character split across two reads is still decoded whole.
            strResult += Encoding.UTF8.GetString(array, 0, array.Length);
            return strResult;
        }

        //HttpWebRequest post数据
        /// <summary>
        ///  posts the specified file string url.
        /// </summary>
        /// <param name="strFileToUpload">The STR file to upload.上传的路径与文件名</param>
        /// <param name="strUrl">The STR url.WebService的url地址</param>
        /// <returns>上传结果</returns>
        public static string MyUploader(string strFileToUpload, string strUrl)
        {
            if (!File.Exists(strFileToUpload))
            {
                return "找不到文件！";
            }
            String boundaryStr = "\r\n--";
            // An invalid URL makes the Uri constructor throw before any request is made. The
            // boundary below is built from the current tick count in hex, and the same value goes
            // into the Content-Type header and the closing delimiter.
            Uri serverUrl = new Uri(strUrl);
            //边界符
            String startboundaryStr = "FLASH_UPLOADER_" + DateTime.Now.Ticks.ToString("x");
            //结束边界符
            byte[] endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + startboundaryStr + "--\r\n");

            //报文头
            StringBuilder postHeader = new StringBuilder();
            postHeader.Append("--");
            postHeader.Append(startboundaryStr);
            postHeader.Append("\r\n");
            postHeader.Append("");
            // The empty Appends add nothing, so the file name follows a second CR LF and two
            // dashes after the opening boundary line.
            postHeader.Append(boundaryStr);
            postHeader.Append("");
            postHeader.Append(Path.GetFileName(strFileToUpload));
            postHeader.Append("");
            postHeader.Append("\r\n");
            postHeader.Append("");
            postHeader.Append("");
            postHeader.Append("\r\n");
            postHeader.Append("\r\n");
            string postContent = postHeader.ToString();
            //报文头转换成Byte数组
            byte[] postHeaderBytes = System.Text.Encoding.UTF8.GetBytes(postContent);

            //设置HttpWebRequest属性
            HttpWebRequest httpWebRequest = (HttpWebRequest)System.Net.WebRequest.Create(serverUrl);
            httpWebRequest.Timeout = 600000;
            httpWebRequest.ContentType = "multipart/form-data; boundary=" + startboundaryStr;
            httpWebRequest.Method = "POST";
            // With write buffering off the body streams straight to the server, which needs
            // ContentLength set before GetRequestStream is called.
            httpWebRequest.AllowWriteStreamBuffering = false;

            FileStream fileStream = new FileStream(strFileToUpload, FileMode.Open, FileAccess.Read);
            // Example: a 60-byte head, a 1000-byte file and a 40-byte closing boundary give a
            // ContentLength of 1100; the bytes written must add up to exactly this total.
            long contentLength = postHeaderBytes.Length + fileStream.Length + endBoundaryBytes.Length;
            httpWebRequest.ContentLength = contentLength;

            Stream requestStream = null;
            try
            {
                requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(postHeaderBytes, 0, postHeaderBytes.Length);

                // For an empty file the buffer has length 0, Read returns 0 at once, and only the
                // head and the closing boundary are sent.
                byte[] buffer = new byte[Math.Min(4096, (int)fileStream.Length)];
                int bytesRead = 0;
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    requestStream.Write(buffer, 0, bytesRead);
                fileStream.Close();
            }
            catch
            {
                fileStream.Close();
                if (requestStream != null)
                    requestStream.Close();
                // Failures while opening or writing the request stream return a message. The
                // closing write and GetResponse below are outside this try, so their exceptions
                // reach the caller, including a WebException for an error status.
                return "WebService异常！";
            }


            requestStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            //等待服务器响应
            WebResponse response = httpWebRequest.GetResponse();

            Stream s = response.GetResponseStream();
            StreamReader sr = new StreamReader(s);
            String sReturnString = sr.ReadToEnd();//接收服务器返回的数据

            fileStream.Close();
            requestStream.Close();
            s.Close();
            sr.Close();
            return sReturnString;
        }
    }
    #endregion Socket相关
}
