/*
 * Checks whether a remote host answers: by running the ping command and scanning its output, by an
 * ICMP echo through the Ping class, or by an HTTP request to the server root. CheckServeStatus
 * tries the echo first and makes the HTTP request only when the echo fails.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;

namespace JalsaVel
{
    public class CheckNetStatus
    {
        /// <summary>
        /// 调用ping命令来判断对应电脑是否在线
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public bool CallPing(string host)
        {
            // A null host, or any host with characters other than letters, digits, dots, hyphens
            // and colons, returns false before a command line is built from it.
            if (host == null || !Regex.IsMatch(host, @"^[A-Za-z0-9.\-:]+$"))
                return false;
            // cmd.exe runs the command after /c; "-n 2" sends two echo requests. Success is judged
            // by "TTL" appearing in the output.
            string result = General.invokCMD("/c ping " + host + " -n 2");
            if (result.Contains("TTL"))
                return true;
            return false;
        }

        /// <summary>
        /// 寻找一个可请求页面并发送请求
        /// </summary>
        /// <param name="IP">服务器IP</param>
        /// <param name="Port">服务器端口</param>
        public static bool InternetGetConnectedState(string IP, string Port)
        {
            try
            {
                HttpWebRequest myWebRequest = (HttpWebRequest)WebRequest.Create("http://" + IP + ":" + Port);
                myWebRequest.Timeout = 5000;
                // GetResponse throws on timeouts, refused connections and error status codes, and
                // each of those ends in the catch as false.
                HttpWebResponse myWebResponse = (HttpWebResponse)myWebRequest.GetResponse();
                // A reply without a Content-Length header reports -1 and, like an empty body,
                // counts as offline.
                if (myWebResponse.ContentLength > 0)
                {
                    myWebResponse.Close();
                    return true;
                }
                else
                {
                    myWebResponse.Close();
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 测试能否ping通
        /// </summary>
        /// <param name="IP"></param>
        /// <returns></returns>
        public bool MyPing(string IP)
        {
            bool reachable = true;
            Ping testPing = new Ping();
            try
            {
                // Send throws for failures such as a name that cannot be resolved; that path also
                // gives false.
                PingReply reply = testPing.Send(IP);
                if (reply.Status != IPStatus.Success)
                {
                    reachable = false;
                }
            }
            catch
            {
                reachable = false;
            }
            testPing.Dispose();
            return reachable;
        }

        /// <summary>
        /// 综合方法，调用ping和httpWebRequest
        /// </summary>
        /// <returns></returns>
        public bool CheckServeStatus(string IP, string Port)
        {
            // A host that drops echo requests can still count as online through its web port.
            if (MyPing(IP))
            {
                return true;
            }
            if (InternetGetConnectedState(IP, Port))
            {
                return true;
            }
            return false;
        }

    }
}
