/*
 * Collects hardware identifiers from WMI, from network interfaces and from a native hardware-ID
 * library. GetCpuID, GetBIOSSerialNumber and GetDiskSerialNumber each query one WMI class, and
 * GetMAC picks the first qualifying Ethernet adapter. GetCurrentSystemDiskSerialNumber links the
 * system drive letter to its physical disk through partition mappings, then returns that disk's
 * serial number. GetHardIdWithAppID checks the library file and its version before asking it for
 * an ID. GenerateStringID builds a hex string from a new GUID and the clock.
 */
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
            // Loops over every processor instance and keeps the last ProcessorId; any WMI error or
            // a missing value ends in an empty string.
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

            catch (Exception)
            {

                CpuID = "";

            }

            return CpuID;

        }


        //获取本机MAC地址

        public string GetMAC()
        {

            // Takes the first adapter whose type is Ethernet and whose description contains
            // neither "PPPOE" nor "VIRTUAL" in any letter case. PhysicalAddress.ToString gives hex
            // without separators, e.g. "001122334455", and no match or an error gives an empty
            // string.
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
            catch (Exception)
            {
                MAC = "";
            }
            return MAC;
        }

        //获取BIOS的系列号

        public string GetBIOSSerialNumber()
        {
            // Keeps the SerialNumber of the last Win32_BIOS instance; Convert.ToString turns a
            // null value into an empty string, and WMI errors are not caught here.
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

        /// <summary>
        /// Returns either the library's ID or a message text, so callers tell them apart by
        /// content. The request sets the HDD and CPU flags true and NIC and BIOS false, passing
        /// spwd as the application ID and a fixed registration string.
        /// </summary>
        public static string GetHardIdWithAppID(string spwd)
        {

            try
            {
                if (!FileManage.Exist(AppDomain.CurrentDomain.BaseDirectory + "HardwareID.dll"))
                {
                    return "缺少“HardwareID.dll”文件";
                }
                string dllVersion = HardID.GetDllVer();
                //判断版本号
                if (dllVersion.Contains("1.0.0.1") == false)
                {
                    return "请使用最新版的“HardwareID.dll”文件";
                }
                string hardwareId = HardID.GetHardwareIDWithAppID(spwd, true, false, true, false, "zn");

                return string.IsNullOrEmpty(hardwareId) ? "获取失败" : hardwareId;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return "获取失败";
            }

        }

        /// <summary>
        /// Reads only the first disk that WMI enumerates, with three selected properties. A trimmed
        /// SerialNumber wins; otherwise the tail of FirmwareRevision is used, and any exception
        /// gives an empty string.
        /// </summary>
        public static string GetDiskSerialNumber()
        {
            string serialNumber;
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
                    serialNumber = string.Empty;
                }
                else
                {
                    object serialValue = current.Properties["SerialNumber"].Value;
                    if (serialValue != null && serialValue != DBNull.Value)
                    {
                        serialNumber = serialValue.ToString().Trim();
                    }
                    else
                    {
                        string firmwareRevision = current.Properties["FirmwareRevision"].Value.ToString();
                        // E.g. "ABCDEFGHIJ" gives its last 8 characters "CDEFGHIJ"; a revision of
                        // 8 or fewer characters is used whole.
                        serialNumber = firmwareRevision.Length > 8 ? firmwareRevision.Substring(firmwareRevision.Length - 8) : firmwareRevision;
                    }
                }
            }
            catch
            {
                serialNumber = string.Empty;
            }

            return serialNumber;
        }
        public static string GetCurrentSystemDiskSerialNumber()
        {
            try
            {
                // Disk drives carry the serial number, keyed by DeviceID (\\.\PHYSICALDRIVE0).
                ManagementClass managementClass = new ManagementClass(
        "Win32_DiskDrive");
                ManagementObjectCollection instances = managementClass.GetInstances();
                // Keyed by lowercased DeviceID such as "\\.\physicaldrive0"; a duplicate ID would
                // make Add throw and end in the empty result.
                Dictionary<string, string> serialByDeviceId = new Dictionary<string, string>();
                foreach (ManagementObject managementObject in instances)
                {
                    string deviceId = managementObject.Properties["DeviceID"].Value.ToString().ToLower()
        .Trim();
                    string serialNumber = ((string)managementObject.Properties["SerialNumber"].Value) ??
                        string.Empty;
                    serialNumber = serialNumber.Trim();
                    serialByDeviceId.Add(deviceId, serialNumber);
                }
                managementClass = new ManagementClass("Win32_LogicalDiskToPartition");
                instances = managementClass.GetInstances();
                string partition = string.Empty;
                string systemDrive = Environment.GetEnvironmentVariable("SystemDrive").ToLower();
                // The partition ("Disk #0, Partition #1") that holds the system drive ("C:").
                foreach (ManagementObject mapping in instances)
                {
                    // The regex takes the text between the first and last double quote of the
                    // object path, e.g. Win32_LogicalDisk.DeviceID="C:" gives "c:". The Antecedent
                    // of the matching mapping then yields "disk #0, partition #1", and the last
                    // match wins.
                    if (Regex.Match(mapping.Properties["Dependent"].Value.ToString().ToLower(), "(?<=\").*(?=\")").Value
                        == systemDrive)
                        partition = Regex.Match(mapping.Properties["Antecedent"].Value.ToString()
        .ToLower(), "(?<=\").*(?=\")").Value;
                }
                foreach (KeyValuePair<string, string> keyValuePair in serialByDeviceId)
                {
                    // Builds a pattern from the number after "disk #", e.g. "physicaldrive0$", and
                    // returns the serial of the first key it matches. If no partition was found,
                    // the pattern is "physicaldrive$"; no matching key gives an empty string.
                    if (Regex.IsMatch(keyValuePair.Key, "physicaldrive" + Regex.Match(partition,
@"(?<=disk #)\d+").Value + "$"))
                    {
                        return keyValuePair.Value;
                    }
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GenerateStringID()
        {
            // Multiplies (byte + 1) over the 16 GUID bytes in unchecked long arithmetic, so the
            // product wraps, then subtracts the current tick count. The "x" format writes
            // negatives in two's complement, e.g. -1 as "ffffffffffffffff".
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
