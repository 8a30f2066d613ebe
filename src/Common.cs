/*
 * Starts external programs and looks up program locations in the registry. Shell opens a path
 * under the application folder in a separate browser executable, and RunIE hands a URL to the
 * shell with a named executable as fallback. Run maps a short sign to a key under
 * HKEY_LOCAL_MACHINE and reads a string value from it through TryGetSoftwarePath. It then appends
 * an executable name and returns the path only when that file exists, else an empty string.
 * GetRegValue reads a default value under HKEY_CLASSES_ROOT.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace JalsaVel
{
    public class Common
    {
        /// <summary>
        /// 浏览器
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile,
        string lpParameters, string lpDirectory, int nShowCmd);
        /// <summary>
        /// 启动万维浏览
        /// </summary>
        /// <param name="path"></param>
        public static void Shell(string path)
        {
            Process p = new Process();

            // Arguments joins the base directory, which ends in a separator, directly to path, so
            // path must be relative, e.g. "C:\App\" and "help\index.html" give
            // "C:\App\help\index.html".
            p.StartInfo = new ProcessStartInfo()
            {
                FileName = "WWBrowser.exe",

                WindowStyle = ProcessWindowStyle.Maximized,

                CreateNoWindow = true,

                ErrorDialog = false,

                Arguments = AppDomain.CurrentDomain.BaseDirectory + path

            };

            p.Start();
            // Dispose frees only this Process object; the started program keeps running.
            p.Dispose();
        }

        /// <summary>
        ///  打开IE浏览器到特定URL
        /// </summary>
        public static void RunIE(string url)
        {
            // A bare URL lets the shell choose the registered handler; if that throws, the URL
            // goes as an argument to the fallback executable, whose own failure reaches the
            // caller.
            try { Process.Start(url); }
            catch { Process.Start("IEXPLORE.EXE", url); }
        }



        /// <summary>
        /// 根据浏览器版本查询注册表
        /// </summary>
        public static string Run(string sign)
        {
            string retFile = "";
            try
            {
                // The registry value is joined to the file name with no separator, so it must
                // already end in one. An unknown sign leaves retFile empty, which File.Exists
                // rejects. Since the catch also swallows registry errors, Run returns either an
                // existing path or an empty string.
                switch (sign)
                {   
                    
                    case "bai":
                        {
                            string baipath = TryGetSoftwarePath(@"SOFTWARE\Baidu\BaiduPinyin", "Path");
                            retFile = baipath + "bidu.exe";
                            break;
                        }
                    case "tencent":
                        {
                            string tenPath = TryGetSoftwarePath(@"SOFTWARE\Classes\SogouIME\shell\open\command", "");
                            retFile = tenPath + @"SogouIME.exe";
                            break;
                        }
                    case "firefox":
                        {
                            string ffPath = TryGetSoftwarePath(@"SOFTWARE\Mozilla\Mozilla Firefox", "CurrentVersion");
                            retFile = ffPath + @"firefox.exe";
                            break;
                        }
                    case "opera":
                    case "onekey":
                        {

                            string oPath = TryGetSoftwarePath(@"SOFTWARE\Classes\SogouIME\shell\open\command", "");
                            retFile = oPath + "SogouIME.exe";
                            break;
                        }
                }
                if (!System.IO.File.Exists(retFile))
                {
                    return "";
                }

                return retFile;
            }
            catch
            {
                return "";
            }

        }
        /// <summary>查询程序路径</summary>
        /// <param name="regPath">查询路径</param>
        /// <param name="keyName">查询键值对</param>
        private static string TryGetSoftwarePath(string regPath, string keyName)
        {
            // An empty keyName reads the key's default value. Only a REG_SZ value is returned, and
            // a missing key gives an empty string. A missing value makes GetValueKind throw, and
            // that exception is rewrapped with the original as its inner exception.
            RegistryKey localKey = null;
            RegistryKey regKey = null;

            try
            {
                localKey = Registry.LocalMachine;
                regKey = localKey.OpenSubKey(regPath, RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ExecuteKey);
                if (regKey != null)
                {
                    object obj = regKey.GetValue(keyName);
                    RegistryValueKind kind = regKey.GetValueKind(keyName);
                    if (kind == RegistryValueKind.String)
                    {
                        return obj.ToString();
                    }
                }
            }
            catch (System.Security.SecurityException ex)
            {
                throw new System.Security.SecurityException("您没有此代码权限来访问注册表", ex);
            }
            catch (Exception ex)
            {
                throw new Exception("遇到问题查找注册表", ex);
            }
            finally
            {
                if (localKey != null)
                    localKey.Close();
                if (regKey != null)
                    regKey.Close();
            }

            return "";
        }
        /// <summary>
        /// 注册表查询
        /// </summary>
        public static string GetRegValue(string _strKey)
        {

            // The key must exist under HKEY_CLASSES_ROOT with a default value; the using block
            // closes it once the value is converted to text.
            using (RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(_strKey))
            {
                return regKey.GetValue("").ToString();
            }
        }
    }
}
