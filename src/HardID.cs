using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Management;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace JalsaVel
{
    public class HardID
    {
        /// <summary>
        /// 用电脑硬件信息生成唯一硬件ID号
        /// </summary>
        /// <param name="HDD">硬盘号</param>
        /// <param name="NIC">网卡</param>
        /// <param name="CPU">CPU</param>
        /// <param name="BIOS">BIOS</param>
        /// <param name="sRegistrationCode">自定义序列号（或许字符）</param>
        /// <returns>返回硬ID号</returns>
        [DllImport("HardwareID.dll", EntryPoint = "GetHardwareID")]
        public static extern string GetHardwareID(bool HDD, bool NIC,
            bool CPU, bool BIOS, String sRegistrationCode);

        [DllImport("HardwareID.dll", EntryPoint = "GetHardwareIDWithAppID")]
        public static extern string GetHardwareIDWithAppID(string AppID, bool HDD, bool NIC,
            bool CPU, bool BIOS, String sRegistrationCode);

        /// <summary>
        /// 检测dll的版本号
        /// </summary>
        [DllImport("HardwareID.dll", EntryPoint = "GetDllVer")]

        public static extern string GetDllVer();

        /// <summary>
        /// 获取CPU序列号(用WMI实现)
        /// </summary>
        public static string GetCpuID()
        {
            string CpuID = "";

            try
            {

                ManagementClass mc = new ManagementClass("Win32_Processor");

                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {

                    CpuID = mo["ProcessorId"].ToString();

                }

            }

            catch (Exception ex)
            {

                CpuID = "";

            }

            return CpuID;

        }


        //获取本机MAC地址

        public string GetMAC()
        {

            string MAC = "";

            try
            {
                NetworkInterface[] fNetworkInterface = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface n in fNetworkInterface)
                {

                    if (n.NetworkInterfaceType.ToString().ToUpper() == "ETHERNET" &&
                        n.Description.ToUpper().IndexOf("PPPOE") == -1 &&
                        n.Description.ToUpper().IndexOf("VIRTUAL") == -1)
                    {
                        MAC = n.GetPhysicalAddress().ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MAC = "";
            }
            return MAC;
        }

        //获取BIOS的系列号

        public string GetBIOSSerialNumber()
        {
            string BIOSSerialNumber = string.Empty;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_BIOS");
            ManagementObjectCollection collection = searcher.Get();
            if (collection.Count > 0)
            {
                foreach (ManagementObject obj in collection)
                {
                    BIOSSerialNumber = Convert.ToString(obj["SerialNumber"]);
                }
            }
            return BIOSSerialNumber;

        }

        public static string GetHardIdWithAppID(string spwd)
        {

            try
            {
                if (!FileManage.Exist(AppDomain.CurrentDomain.BaseDirectory + "HardwareID.dll"))
                {
                    return "缺少“HardwareID.dll”文件";
                }
                string str1 = HardID.GetDllVer();
                //判断版本号
                if (str1.Contains("1.0.0.1") == false)
                {
                    return "请使用最新版的“HardwareID.dll”文件";
                }
                string str = HardID.GetHardwareIDWithAppID(spwd, true, false, true, false, "zn");

                return string.IsNullOrEmpty(str) ? "获取失败" : str;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "获取失败";
            }

        }

        public static string GetDiskSerialNumber()
        {
            string text2;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher
                {
                    Query = new SelectQuery("Win32_DiskDrive", "",
        new[] { "Caption", "FirmwareRevision", "SerialNumber" })
                };
                ManagementObjectCollection.ManagementObjectEnumerator mo = searcher.Get().GetEnumerator();
                mo.MoveNext();
                ManagementBaseObject current = mo.Current;
                if (mo == null)
                {
                    text2 = string.Empty;
                }
                else
                {
                    object value2 = current.Properties["SerialNumber"].Value;
                    if (value2 != null && value2 != DBNull.Value)
                    {
                        text2 = value2.ToString().Trim();
                    }
                    else
                    {
                        string text3 = current.Properties["FirmwareRevision"].Value.ToString();
                        text2 = text3.Length > 8 ? text3.Substring(text3.Length - 8) : text3;
                    }
                }
            }
            catch
            {
                text2 = string.Empty;
            }

            return text2;
        }
        public static string GetCurrentSystemDiskSerialNumber()
        {
            try
            {
                // Disk drives carry the serial number, keyed by DeviceID (\\.\PHYSICALDRIVE0).
                ManagementClass managementClass = new ManagementClass(
        "Win32_DiskDrive");
                ManagementObjectCollection instances = managementClass.GetInstances();
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                foreach (ManagementObject managementObject in instances)
                {
                    string b = managementObject.Properties["DeviceID"].Value.ToString().ToLower()
        .Trim();
                    string value = ((string)managementObject.Properties["SerialNumber"].Value) ??
                        string.Empty;
                    value = value.Trim();
                    dictionary.Add(b, value);
                }
                managementClass = new ManagementClass("Win32_LogicalDiskToPartition");
                instances = managementClass.GetInstances();
                string text = string.Empty;
                // The partition ("Disk #0, Partition #1") that holds the system drive ("C:").
                foreach (ManagementObject managementObject2 in instances)
                {
                    if (Regex.Match(managementObject2.Properties["Dependent"].Value.ToString().ToLower(), "(?<=\").*(?=\")").Value
                        == Environment.GetEnvironmentVariable("SystemDrive").ToLower())
                        text = Regex.Match(managementObject2.Properties["Antecedent"].Value.ToString()
        .ToLower(), "(?<=\").*(?=\")").Value;
                }
                foreach (KeyValuePair<string, string> keyValuePair in dictionary)
                {
                    if (Regex.IsMatch(keyValuePair.Key, "physicaldrive" + Regex.Match(text,
@"(?<=disk #)\d+").Value + "$"))
                    {
                        string value2 = keyValuePair.Value;
                        return value2;
                    }
                }
                return string.Empty;
            }
            catch
            {
                string value2 = string.Empty;
                return value2;
            }
        }

        public static string GenerateStringID()
        {
            long num = 1L;
            Guid guid = Guid.NewGuid();
            byte[] array = guid.ToByteArray();
            foreach (byte b in array)
            {
                num *= b + 1;
            }
            return string.Format("{0:x}", num - DateTime.Now.Ticks);
        }
    }
}
