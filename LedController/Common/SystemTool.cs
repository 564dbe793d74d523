/*
 * Builds machine-identifying strings from WMI queries on the baseboard, system disk, operating
 * system, processor and network adapters, with a registry-stored GUID as a fallback identity. Each
 * query helper reads only the first matching WMI object (the disk and network helpers filter
 * first) and catches every exception. A failed query yields an empty string, or "null" in the
 * "Info" variants. GetAppInfo joins the three bare serial numbers into a compact identity string.
 * The two tracing methods combine a caller-supplied mobile value, the local time and the
 * per-device strings into one labelled line. No state is shared between calls, so every call runs
 * its WMI queries again.
 */
using System;
using System.Linq;

using System.Management;
using Microsoft.Win32;

namespace LedController.Common
{
    public class SystemTool
    {
        /// <summary>
        /// Returns "board,disk,os" with each serial cut to the same maximum length, or the registry
        /// GUID when all three serials are empty.
        /// </summary>
        public static string GetAppInfo()
        {
            int total = 80 ;
            // With total 80 the cap is (80 - 2) / 3 = 26, so three parts of at most 26 characters
            // plus the two commas give at most 80 characters.
            int e = (total - 2) / 3;

            string motherboard = GetMainBoardSerialNumber();
            string harddisk = GetHardDiskSerialNumber();
            string os = GetOSSerialNumber();

            if (motherboard.Length > e)
            {
                motherboard = motherboard.Substring(0, e);
            }

            if (harddisk.Length > e)
            {
                harddisk = harddisk.Substring(0, e);
            }

            if (os.Length > e)
            {
                os = os.Substring(0, e);
            }

            string info = string.Format("{0},{1},{2}", motherboard, harddisk, os);
            // When all three lookups fail, info is ",,", which becomes empty once the commas are
            // removed, so the registry fallback is taken.
            if (string.IsNullOrEmpty(info.Replace(",", "").Trim()) == true)
            {
                info = GetAppInfoOfRegistry();
            }

            return info;
        }

        /// <summary>
        /// Returns a GUID kept under a fixed HKLM subkey, creating and storing it on first use so
        /// later calls return the same value. Returns empty when the subkey is absent or any
        /// registry access throws.
        /// </summary>
        public static string GetAppInfoOfRegistry()
        {
            string info = string.Empty;

            try
            {
                RegistryKey HKLM = Registry.LocalMachine;
                // The key is opened writable because SetValue below needs write access. Without
                // rights to write there, this call can throw, and the catch then turns that into
                // an empty result.
                RegistryKey root = HKLM.OpenSubKey(@"SOFTWARE\Led Control System V6\V6", true);

                if (root != null)
                {
                    object obj = root.GetValue("UUID");
                    string appuuid = string.Empty;

                    // Only a missing UUID value is replaced. An existing value is returned as
                    // stored, whatever its content.
                    if (obj == null)
                    {
                        appuuid = System.Guid.NewGuid().ToString();
                        root.SetValue("UUID", appuuid);
                    }
                    else
                    {
                        appuuid = obj.ToString();
                    }

                    info = appuuid;
                }
            }
            catch
            {
                info = string.Empty;
            }

            return info;
        }

        /// <summary>
        /// Produces one labelled line such as "Mobile:…,Time:2020-01-02
        /// 03:04:05,Mobo:model:…,HD:…,NIC:…,OS:…". Each nested part already has "null" substituted
        /// for missing fields.
        /// </summary>
        public static string GetTracingInfo(string mobile)
        {
            string info = string.Empty;

            string strMobo = GetMainBoardInfo();
            string strDisk = GetHardDiskInfo();
            string strNIC  = GetNetworkInfo();
            string strOS   = GetOSInfo();

            // A null or empty mobile is written as the literal text "null", so the field is never
            // blank.
            mobile = string.IsNullOrEmpty(mobile) == false ? mobile : "null";

            info = string.Format("Mobile:{0},Time:{1},Mobo:{2},HD:{3},NIC:{4},OS:{5}",
                mobile, 
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                strMobo,
                strDisk,
                strNIC,
                strOS);
            return info;
        }

        /// <summary>
        /// Unlike GetTracingInfo, this omits network data and uses the bare serial-number helpers.
        /// A failed lookup therefore appears as an empty field here, not as "null".
        /// </summary>
        public static string GetTracingInfoForTransmittingWiFiData(string mobile)
        {
            string strMobo = GetMainBoardSerialNumber();
            string strDisk = GetHardDiskSerialNumber();
            string strOS   = GetOSSerialNumber();

            mobile = string.IsNullOrEmpty(mobile) == false ? mobile : "null";

            string info = string.Format("Mobile:{0},Time:{1},Mobo:{2},HD:{3},OS:{4}",
                mobile,
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                strMobo,
                strDisk,
                strOS);
            return info;

        }

        /// <summary>
        /// 获取主板序列号
        /// </summary>
        public static string GetMainBoardSerialNumber()
        {
            // Empty is returned when the query yields no objects. A null SerialNumber makes
            // ToString throw, and the catch also turns that into empty.
            string serialnumber = string.Empty;
            try
            {
                //获取主板序列号
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_BaseBoard");
                // Only the first baseboard object is used, and the loop exits straight after it.
                foreach (ManagementObject mo in searcher.Get())
                {
                    serialnumber = mo["SerialNumber"].ToString().Trim();
                    break;
                }
            }
            catch
            {
                serialnumber = string.Empty;
            }

            return serialnumber;
        }

        /// <summary>
        /// 取得硬盘序列号
        /// </summary>
        public static string GetHardDiskSerialNumber()
        {
            // Finds the serial number of the drive with Index 0 by matching its Win32_DiskDrive
            // Name against the Tag of a Win32_PhysicalMedia entry.
            string serialnumber = string.Empty ;
            try
            {
                ManagementObjectSearcher searcher0 = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                ManagementObjectSearcher searcher1 = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                String strName, strTag;

                // A null Index or MediaType on any drive checked makes ToString throw. The catch
                // then returns empty for the whole lookup, even if a later drive would have
                // matched.
                foreach (ManagementObject mo in searcher0.Get())
                {
                    int index = int.Parse(mo["Index"].ToString());
                    // MediaType is lowercased so the "hard disk" test ignores case, as in "Fixed
                    // hard disk media".
                    string strMediaType = mo["MediaType"].ToString().Trim().ToLower();

                    //index为0的硬盘为系统盘
                    if (index == 0 && strMediaType.Contains("hard disk"))
                    {
                        strName = mo["Name"].ToString().Trim();

                        // The physical-media list is scanned once per qualifying drive. With no
                        // Tag equal to the drive Name, the serial stays empty.
                        foreach (ManagementObject mmo in searcher1.Get())
                        {
                            strTag = mmo["Tag"].ToString().Trim();
                            if (strName == strTag)
                            {
                                serialnumber = mmo["SerialNumber"].ToString().Trim();
                                break;
                            }
                        }

                        // The outer loop stops after the first qualifying drive even when no media
                        // entry matched, so other drives are never considered.
                        break;
                    }
                }
            }
            catch
            {
                serialnumber = string.Empty;
            }

            return serialnumber;
        }

        /// <summary>
        /// 获取操作系统序列号
        /// </summary>
        public static string GetOSSerialNumber()
        {
            string serialnumber = string.Empty;
            try
            {
                //获取操作系统序列号
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");
                foreach (ManagementObject mo in searcher.Get())
                {
                    // Hyphens are removed, so a value like "00330-80000-00000-AA000" becomes
                    // "003308000000000AA000".
                    serialnumber = mo["SerialNumber"].ToString().Trim().Replace("-", "");
                    break;
                }
            }
            catch
            {
                serialnumber = string.Empty;
            }

            return serialnumber;
        }

        /// <summary>
        /// Returns "name:&lt;model&gt;,id:&lt;processorId&gt;" for the first processor. Missing or
        /// failed values appear as "null".
        /// </summary>
        public static string GetCPUInfo()
        {
            string cpuModel = string.Empty ;
            string cpuId    = string.Empty ;
            string strData  = string.Empty ;

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_Processor");
                foreach (ManagementObject mo in searcher.Get())
                {
                    cpuModel = mo["Name"].ToString().Trim();
                    cpuId = mo["ProcessorId"].ToString().Trim();
                    break;
                }
            }
            catch
            {
                cpuModel = string.Empty;
                cpuId    = string.Empty;
            }
            finally
            {
                // The finally block runs after success or after the catch, so the formatted string
                // is built on every path.
                cpuModel = string.IsNullOrEmpty(cpuModel) == false ? cpuModel : "null";
                cpuId    = string.IsNullOrEmpty(cpuId)    == false ? cpuId    : "null";

                strData = string.Format("name:{0},id:{1}", cpuModel, cpuId);
            }

            return strData;
        }

        /// <summary>
        /// Reads manufacturer, product and serial from the first baseboard. Any missing field makes
        /// ToString throw, so all three are reset to empty and then shown as "null".
        /// </summary>
        public static string GetMainBoardInfo()
        {
            string boardModel  = string.Empty ;
            string boardCompony = string.Empty;
            string boardSerialnumber = string.Empty;
            string strData = string.Empty ;

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_BaseBoard");
                foreach (ManagementObject mo in searcher.Get())
                {
                    boardCompony = mo["Manufacturer"].ToString().Trim();
                    boardModel = mo["Product"].ToString().Trim();
                    boardSerialnumber = mo["SerialNumber"].ToString().Trim();
                    break;
                }
            }
            catch
            {
                boardSerialnumber = string.Empty;
                boardCompony = string.Empty;
                boardModel   = string.Empty;
            }
            finally
            {
                boardSerialnumber = string.IsNullOrEmpty(boardSerialnumber) == false ? boardSerialnumber : "null";
                boardCompony = string.IsNullOrEmpty(boardCompony) == false ? boardCompony : "null";
                boardModel = string.IsNullOrEmpty(boardModel) == false ? boardModel : "null";

                // Manufacturer and product are joined with no separator in the model field.
                strData = string.Format("model:{0}{1},sn:{2}", boardCompony, boardModel, boardSerialnumber);
            }


            return strData;
        }

        /// <summary>
        /// Applies the same Index-0 hard-disk and Tag-matching rule as GetHardDiskSerialNumber, and
        /// also reads the model and the raw byte size of that drive.
        /// </summary>
        public static string GetHardDiskInfo()
        {
            string serialnumber = string.Empty;
            string diskModel = string.Empty;
            string diskSize = string.Empty;
            string strData = string.Empty;

            try
            {
                ManagementObjectSearcher searcher0 = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");
                ManagementObjectSearcher searcher1 = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                String strName, strTag;

                foreach (ManagementObject mo in searcher0.Get())
                {
                    int index = int.Parse(mo["Index"].ToString());
                    string strMediaType = mo["MediaType"].ToString().Trim().ToLower();

                    if (index == 0 && strMediaType.Contains("hard disk"))
                    {
                        strName = mo["Name"].ToString().Trim();

                        foreach (ManagementObject mmo in searcher1.Get())
                        {
                            strTag = mmo["Tag"].ToString().Trim();
                            if (strName == strTag)
                            {
                                serialnumber = mmo["SerialNumber"].ToString().Trim();
                                break;
                            }
                        }

                        // Model and Size are read after the media scan, so they are set even when
                        // no serial number matched.
                        diskModel = mo["Model"].ToString().Trim();
                        diskSize = mo["Size"].ToString();

                        break;
                    }
                }
            }
            catch
            {
                diskModel = string.Empty;
                serialnumber = string.Empty;
                diskSize = string.Empty;
            }
            finally
            {
                diskModel = string.IsNullOrEmpty(diskModel) == false ? diskModel : "null";
                serialnumber = string.IsNullOrEmpty(serialnumber) == false ? serialnumber : "null";
                diskSize = string.IsNullOrEmpty(diskSize) == false ? diskSize : "null";

                // A numeric byte count is turned into whole gibibytes by integer division. For
                // example, 500107862016 / 1024 / 1024 / 1024 gives 465, with the fraction dropped.
                // The text "null" fails TryParse and is kept as it is.
                long lngSize;
                if (long.TryParse(diskSize, out lngSize) == true)
                {
                    diskSize = ((lngSize / 1024 / 1024 / 1024)).ToString();
                }

                strData = string.Format("model:{0},sn:{1},size:{2}", diskModel, serialnumber, diskSize);
            }

            return strData;
        }

        /// <summary>
        /// Reports caption, serial, install date, language and version of the first
        /// operating-system object. InstallDate and OSLanguage are written in their raw WMI string
        /// form.
        /// </summary>
        public static string GetOSInfo()
        {
            string osCaption = string.Empty;
            string osSerialnumber = string.Empty;
            string osInstallDate = string.Empty;
            string osLanguage = string.Empty;
            string osVersion = string.Empty;
            string strData = string.Empty;

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");
                foreach (ManagementObject mo in searcher.Get())
                {
                    osCaption = mo["Caption"].ToString().Trim();
                    osSerialnumber = mo["SerialNumber"].ToString().Trim();
                    osInstallDate = mo["InstallDate"].ToString();
                    osLanguage = mo["OSLanguage"].ToString();
                    osVersion = mo["Version"].ToString().Trim();
                    break;
                }
            }
            catch
            {
                osCaption = string.Empty;
                osSerialnumber = string.Empty;
                osInstallDate = string.Empty;
                osLanguage = string.Empty;
                osVersion = string.Empty;
            }
            finally
            {
                osCaption = string.IsNullOrEmpty(osCaption) == false ? osCaption : "null";
                // Hyphens are stripped only from a real serial, so a missing one stays the literal
                // "null".
                osSerialnumber = string.IsNullOrEmpty(osSerialnumber) == false ? osSerialnumber.Replace("-", "") : "null";
                osInstallDate = string.IsNullOrEmpty(osInstallDate) == false ? osInstallDate : "null";
                osLanguage = string.IsNullOrEmpty(osLanguage) == false ? osLanguage : "null";
                osVersion = string.IsNullOrEmpty(osVersion) == false ? osVersion : "null";

                strData = string.Format("name:{0},sn:{1},date:{2},lang:{3},ver:{4}",
                    osCaption,
                    osSerialnumber,
                    osInstallDate,
                    osLanguage,
                    osVersion);
            }

            return strData;
        }

        /// <summary>
        /// Collects the MAC address, first IP and first gateway of every IP-enabled adapter into
        /// three "|"-separated lists. The lists stay aligned by adapter because each enabled
        /// adapter adds exactly one entry, or "null", to each list.
        /// </summary>
        public static string GetNetworkInfo()
        {
            string macinfo   = string.Empty;
            string ipinfo    = string.Empty;
            string gateinfo  = string.Empty;
            string strData   = string.Empty;
            
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_NetworkAdapterConfiguration");
                foreach (ManagementObject mo in searcher.Get())
                {
                    // Adapters that are not IP-enabled add nothing, so they are absent from all
                    // three lists.
                    bool blnIPEnabled = Convert.ToBoolean(mo["IPEnabled"]);
                    if (blnIPEnabled == true)
                    {
                        //Mac地址
                        Object macaddress = mo["MACAddress"];
                        if (macaddress != null && string.IsNullOrEmpty(macaddress.ToString()) == false)
                        {
                            macinfo += macaddress.ToString() + "|";
                        }
                        else 
                        { 
                            macinfo += "null|"; 
                        }

                        //当前IP地址
                        Object ip = mo["IPAddress"];
                        // IPAddress is read only when it is a string array. Only its first element
                        // is used, which is often the IPv4 address when both IPv4 and IPv6 are
                        // bound.
                        if (ip != null && ip.GetType() == typeof(string[]))
                        {
                            string[] ips = ip as string[];
                            if (ips != null && ips.Length > 0)
                            {
                                ipinfo += ips[0] + "|";
                            }
                            else 
                            {
                                ipinfo += "null|";
                            }

                        }
                        else
                        {
                            ipinfo += "null|";
                        }

                        // 网关地址
                        Object gateway = mo["DefaultIPGateway"];
                        if (gateway != null && gateway.GetType() == typeof(string[]))
                        {
                            string[] gws = gateway as string[];
                            if (gws != null && gws.Length > 0)
                            {
                                gateinfo += gws[0] + "|";
                            }
                            else
                            {
                                gateinfo += "null|";
                            }
                        }
                        else
                        {
                            gateinfo += "null|";
                        }
                    }
                }

            }
            catch
            {
                // An exception part-way through discards the entries already collected, so all
                // three fields are reported as "null".
                macinfo  = string.Empty;
                ipinfo   = string.Empty;
                gateinfo = string.Empty;
            }
            finally
            {
                // The trailing separator is removed, so "A|B|" becomes "A|B". An empty list,
                // meaning no enabled adapters or a failed query, becomes "null".
                macinfo = string.IsNullOrEmpty(macinfo) == false ? macinfo.Substring(0, macinfo.Length - 1) : "null";
                ipinfo = string.IsNullOrEmpty(ipinfo) == false ? ipinfo.Substring(0, ipinfo.Length - 1) : "null";
                gateinfo = string.IsNullOrEmpty(gateinfo) == false ? gateinfo.Substring(0, gateinfo.Length - 1) : "null";

                strData = string.Format("mac:{0},ip:{1},gw:{2}", macinfo, ipinfo, gateinfo);
            }

            return strData;
        }
    }
}
