/*
 * Gathers static licensing helpers: hashing and reversible string encoding (mostly passed on to
 * LicenseBase), reading and writing values under the current-user registry hive, a ping check, and
 * a machine fingerprint. The fingerprint joins disk ID, CPU name and the MAC of the first PCI
 * Ethernet adapter with "@". Verify2023 reads an encoded expiry timestamp through Read and Decode.
 * The activation and machine-code checks compare a supplied code with what GetDeviceMachineCode,
 * GetMid or GetDeviceActivation produce. A shared instance is exposed through Instance, but nearly
 * every member is static and keeps no state.
 */
using Weighing;
using Microsoft.Win32;
using NLog.LayoutRenderers;
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using Registry = Microsoft.Win32.Registry;

namespace Weighing
{
    /// <summary>
    /// 数据加密
    /// </summary>
    public class LicenseManage
    {
        /// <summary>
        /// 版本
        /// </summary>
        public string version = "";

        /// <summary>
        /// 单例
        /// </summary>
        private static LicenseManage instance = new LicenseManage();

        /// <summary>
        /// 初始默认密码
        /// </summary>
        private static readonly string defaultUPwd = "123456";

        /// <summary>
        /// 初始默认管理密码
        /// </summary>
        private static readonly string defaultAUPwd = "888888";

        /// <summary>
        /// 寄件系统初始密码
        /// </summary>
        private static readonly string jjInitPwd = "000000";

        /// <summary>
        /// 快递系统初始密码
        /// </summary>
        public static string KdInitPwd => "000000";

        /// <summary>
        /// 单例
        /// </summary>
        public static LicenseManage Instance => instance;

        /// <summary>
        /// 加密数据
        /// </summary>
        /// <param name="source">字符串</param>
        /// <returns>加密结果</returns>
        public static string SHA256(string source)
        {
            // The hash itself is computed by LicenseBase.GetResult; the text format of the result
            // is whatever that method returns.
            return LicenseBase.GetResult(source, "");
        }

        /// <summary>
        /// Sha1加密
        /// </summary>
        /// <param name="str">加密文本</param>
        /// <param name="encoding">编码</param>
        /// <returns></returns>
        public static string Sha1Signature(string str, Encoding encoding = null)
        {
            // A null encoding falls back to UTF-8, so callers that omit it and callers that pass
            // UTF-8 get the same digest.
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            byte[] bytes = encoding.GetBytes(str);
            byte[] hash = SHA1.Create().ComputeHash(bytes);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
            {
                // "x2" writes two lowercase hex digits per byte, so the 20-byte SHA-1 digest
                // becomes a 40-character string.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Md5加密
        /// </summary>
        /// <param name="source">字符串</param>
        /// <returns>加密结果</returns>
        public static string MD5(string source)
        {
            // Null or empty input returns an empty string without hashing.
            if (source == null || source.Length < 1)
            {
                return string.Empty;
            }
            // The fixed prefix is hashed along with the input, so the result differs from a plain
            // MD5 of the same text. Any stored value compared with it must have been produced by
            // this method.
            source = "TESTMD5_" + source;
            return Comm.Md5Helper.Md5(source);
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Encode(string data)
        {
            // Paired with Decode; Verify2023 relies on Decode reversing what was stored with this
            // encoding.
            return LicenseBase.encodeStr(data);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Decode(string data)
        {
            return LicenseBase.decodeStr(data);
        }

        /// <summary>
        /// 字符串DES加密
        /// </summary>
        /// <param name="pToEncrypt">加密字符</param>
        public static string DESEnCode(string pToEncrypt)
        {
            // Paired with DESDeCode: the hex string produced here is the input that
            // DecryptHexString expects.
            return LicenseBase.EncryptToHex(pToEncrypt);
        }

        /// <summary>
        /// 字符串DES解密
        /// </summary>
        /// <param name="pToDecrypt">解密字符</param>
        public static string DESDeCode(string pToDecrypt)
        {
            return LicenseBase.DecryptHexString(pToDecrypt);
        }

        /// <summary>
        /// 验证软件有效使用期
        /// </summary>
        /// <returns>是否仍在有效期内</returns>
        public static bool Verify2023()
        {
            try
            {
                // The empty path makes Read use its default subkey, where the encoded expiry time
                // is kept under the value name "thisTime".
                var thisTime = Read(string.Empty, "thisTime");
                if (thisTime.IsEmpty())
                {
                    return true;
                }
                // The registry holds the timestamp encoded; decoding yields the date text that is
                // parsed below.
                var Md5 = Decode(thisTime);
                if (string.IsNullOrEmpty(Md5))
                {
                    return true;
                }
                // The fallback passed to StrToDateTime is one minute in the past. Text that cannot
                // be parsed therefore counts as already expired and returns false, just like a
                // real date that has passed.
                if (Utils.StrToDateTime(Md5, DateTime.Now.AddMinutes(-1)) < DateTime.Now)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and falls through to true, so a read or decode failure
                // does not block use.
                LogHelper.Error("随机时间异常", e);
            }
            return true;
        }

        /// <summary>
        /// 读注册表
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="key">键</param>
        /// <returns></returns>
        public static string Read(string path, string key)
        {
            try
            {
                if (path.IsEmpty())
                {
                    // An empty path falls back to one fixed subkey under HKEY_CURRENT_USER, shared
                    // by Read and Write.
                    path = @"\Software\Microsoft\Common";
                }
                // CreateSubKey opens the key or creates it, so even a read leaves the subkey in
                // place if it was missing.
                RegistryKey currentUserKey = Registry.CurrentUser.CreateSubKey(path);
                if (currentUserKey != null)
                {
                    // A missing value yields null here; string.Empty is returned only when an
                    // exception was caught.
                    string text = currentUserKey.GetValue(key)?.ToString();
                    return text;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("读取注册表异常", ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// 写注册表
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        /// <returns></returns>
        public static bool Write(string path, string key, string value)
        {
            try
            {
                if (path.IsEmpty())
                {
                    path = @"\Software\Microsoft\Common";
                }
                // A string passed to SetValue is stored as REG_SZ. The method returns false only
                // when an exception is thrown.
                Registry.CurrentUser.CreateSubKey(path).SetValue(key, value);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("写入注册表异常", ex);
            }
            return false;
        }

        /// <summary>
        /// 检测是否可以提供ping
        /// </summary>
        /// <param name="ipstr"></param>
        /// <returns></returns>
        public static bool IsPing(string ipstr)
        {
            if (ipstr == null)
            {
                return false;
            }
            // IPAddress.Parse sits outside the try block, so an unparsable address string throws
            // to the caller instead of returning false.
            IPAddress address = IPAddress.Parse(ipstr);
            Ping ping = new Ping();
            try
            {
                // Only IPStatus.Success counts; a timeout or unreachable host gives false, and of
                // the exceptions only PingException is caught.
                return ping.Send(address).Status == IPStatus.Success;
            }
            catch (PingException)
            {
                return false;
            }
        }

        /// <summary>
        /// 判断操作系统是64位还是32位
        /// </summary>
        /// <returns>System</returns>
        public string Judge64or32System()
        {
            // Is64BitProcess describes the running process, not the OS, so a 32-bit process on
            // 64-bit Windows gets "C".
            if (Environment.Is64BitProcess)
            {
                return "OS";
            }
            return "C";
        }

        /// <summary>
        /// 获取cpu ID
        /// </summary>
        /// <returns>id</returns>
        public static string GetCpuInfo()
        {
            // Any() on a string is true when it has at least one character. An empty processor
            // name therefore becomes the "unknow" placeholder, and a non-empty one is trimmed.
            var process = LicenseBase.HardwareInfo("Processor", "Name");
            return (process.Any()) ? process.Trim() : "unknow";
        }

        /// <summary>
        /// 获取硬盘的id
        /// </summary>
        /// <returns>id</returns>
        public static string GetHardDiskInfo()
        {
            // Unlike the CPU name, the disk ID is returned untrimmed.
            var process = LicenseBase.GetPhysicalDiskId(string.Empty, string.Empty);
            return process.Any() ? process : "unknow";
        }

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <returns>Mac地址</returns>
        public static string GetMacAddress()
        {
            string macAddress = null;
            try
            {
                // The first adapter that passes both tests wins, in the order returned by
                // GetAllNetworkInterfaces.
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Compares the enum name as text, so only adapters typed exactly Ethernet are
                    // checked; wireless and other types are skipped.
                    if (networkInterface.NetworkInterfaceType.ToString().Equals("Ethernet"))
                    {
                        object subKeyName = (@"SYSTEM\CurrentControlSet\Control\Class\{4D36E972-E325-11CE-BFC1-08002BE10318}\" + networkInterface.Id + "\\");
                        RegistryKey regKeyLocalMachine = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKeyName.ToString(), false);
                        if (regKeyLocalMachine != null)
                        {
                            string metaCrardId = regKeyLocalMachine.GetValue("NetCfgInstanceId", string.Empty).ToString();
                            int pddm = Convert.ToInt32(regKeyLocalMachine.GetValue("*PnPCapabilities", 0));
                            // The adapter's NetCfgInstanceId must be longer than three characters
                            // and start with "PCI". The MAC is then taken as 12 hex digits with no
                            // separators, e.g. 001A2B3C4D5E.
                            if (metaCrardId.Length > 3 && metaCrardId.Substring(0, 3) == "PCI")
                            {
                                macAddress = networkInterface.GetPhysicalAddress().ToString();
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any failure gives null, the same as finding no adapter. String concatenation
                // renders null as empty text, so GetMid then ends with "@".
                macAddress = null;
            }
            return macAddress;
        }

        /// <summary>
        /// 获取授权密钥
        /// </summary>
        /// <returns></returns>
        public static string GetauthorizeKey()
        {
            // 先获取主机设备信息
            string deviceserial = GetHardDiskInfo() + "@" + GetCpuInfo() + "@" + GetMacAddress();
            return "";
        }

        /// <summary>
        /// 获取加密锁序列号
        /// </summary>
        /// <returns></returns>
        public static string GetDogSerial()
        {
            return "";
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <returns></returns>
        public static string GetMid()
        {
            // Example: disk "D1", CPU "CPU-X" and MAC 001A2B3C4D5E give "D1@CPU-X@001A2B3C4D5E";
            // with no matching adapter the result is "D1@CPU-X@".
            return GetHardDiskInfo() + "@" + GetCpuInfo() + "@" + GetMacAddress();
        }

        /// <summary>
        /// web
        /// </summary>
        /// <param name="url">request.php</param>
        /// <param name="token">httpPost(PostParams)</param>
        /// <returns>HttpWebRequest</returns>
        public static string GetWebContent(string url, string token)
        {
            var reValue = "";
            try
            {
            }
            catch (Exception ex)
            {
                LogHelper.Error("验证机器码异常", ex);
            }
            return reValue;
        }

        /// <summary>
        /// 检测机器码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool CheckDeviceMachineCode(string code, string sn, string type, string model)
        {
            // A blank code is rejected before any hardware is queried.
            if (string.IsNullOrWhiteSpace(code))
            {
                return false;
            }

            // An empty device code rejects the check before GetMid is consulted, so a code equal
            // to GetMid is accepted only when the device code is non-empty.
            string onlyMachineCode = GetDeviceMachineCode(sn, type, model);
            if (string.IsNullOrWhiteSpace(onlyMachineCode))
            {
                return false;
            }
            string onlyMachineCode2 = GetMid();

            // Plain ordinal, case-sensitive comparison against either of the two codes.
            if (code == onlyMachineCode || code == onlyMachineCode2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 检查激活码是否有效
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public static bool IsValidActivationCode(string mac, string code)
        {
            // Both the MAC and the code are required; a blank value in either is rejected.
            if (string.IsNullOrWhiteSpace(code) || string.IsNullOrWhiteSpace(mac))
            {
                return false;
            }
            string onlyMachineCode = GetDeviceActivation(mac);
            if (string.IsNullOrWhiteSpace(onlyMachineCode))
            {
                return false;
            }

            if (code == onlyMachineCode)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="type"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string GetDeviceMachineCode(string sn, string type, string model)
        {
            // All three of sn, type and model must be non-blank; otherwise the result is empty.
            if (string.IsNullOrWhiteSpace(sn)
                || string.IsNullOrWhiteSpace(type)
                || string.IsNullOrWhiteSpace(model)
                )
            {
                return string.Empty;
            }

            string validating = GetHardDiskInfo() + "@" + GetCpuInfo() + "@" + GetMacAddress();
            // Upper-casing catches the "unknow" placeholder from GetCpuInfo or GetHardDiskInfo, so
            // an unreadable CPU or disk gives an empty code.
            if (validating.ToUpper().Contains("UNKNOW"))
            {
                return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取机器激活码
        /// </summary>
        /// <param name="mac"></param>
        /// <returns></returns>
        private static string GetDeviceActivation(string mac)
        {
            // A blank MAC gives an empty string, which IsValidActivationCode treats as a failure.
            if (string.IsNullOrWhiteSpace(mac))
            {
                return string.Empty;
            }

            return string.Empty;
        }

        /// <summary>
        /// 获取设备激活加密狗
        /// </summary>
        /// <returns></returns>
        public static string DeviceActivationEncode(string code)
        {
            return string.Empty;
        }

        /// <summary>
        /// 对字符串进行MD5加密
        /// </summary>
        /// <param name="strInput"></param>
        /// <returns></returns>
        private static string MD5Encode(string strInput)
        {
            StringBuilder strBuild = new StringBuilder();
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // Input bytes are taken in GB2312, so non-ASCII text hashes differently than under
            // UTF-8. The "X2" format below gives 32 uppercase hex characters, unlike the lowercase
            // output of Sha1Signature.
            byte[] buffer = md5.ComputeHash(Encoding.GetEncoding("gb2312").GetBytes(strInput));

            for (int i = 0; i < buffer.Length; i++)
            {
                strBuild.AppendFormat("{0:X2}", buffer[i]);
            }

            return strBuild.ToString();
        }
    }
}
