/*
 * Binds the ET199 dongle library's native entry points twice, once against a 32-bit and once
 * against a 64-bit library file, and each class also binds RSAData from RSAEnc.dll. DogET199
 * forwards each call to a 32-bit or 64-bit counterpart according to AdapterSystem, passing the
 * caller's context buffer straight through. DogInfo holds the customer, serial number, attribute
 * and version flags read from a dongle, plus a list of language versions that skips duplicates.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Weighing
{
    /// <summary>
    /// 32位加密狗类
    /// </summary>
    public class DogET199_32
    {
        #region 导入32位加密狗DLL库

        /// <summary>
        /// Every import returns the native uint result unchanged. Byte arrays are marshalled as
        /// pointers to their contents, so each buffer must already be as large as the native side
        /// writes into it.
        /// </summary>
        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETEnum(byte[] pETContextList, ref uint dwET199Count);

        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETOpen(byte[] pETContextList);

        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETClose(byte[] pETContextList);

        /// <summary>
        /// The PIN length is passed separately because a byte array carries no terminator that the
        /// native side could look for.
        /// </summary>
        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETVerifyPin(byte[] pETContextList, byte[] pbPin, uint dwPinLen, uint dwPinType);

        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETChangePin(byte[] pETContextList, byte[] pbOldPin, uint dwOldPinLen, byte[] pbNewPin, uint dwNewPinLen, uint dwPinType, byte byPinTryCount);

        /// <summary>
        /// The ref uint lets the native call write a byte count back into the caller's variable,
        /// alongside filling pOutBuffer.
        /// </summary>
        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETExecute(byte[] pETContextList, byte[] lpszFileID, byte[] pInBuffer, uint dwInbufferSize, byte[] pOutBuffer, uint dwOutBufferSize, ref uint pdwBytesReturned);

        [DllImport("..\\..\\Dog\\ET199_32.dll")]
        public static extern uint ETControl(byte[] pETContextList, uint dwCtlCode, byte[] pInBuffer, uint dwInbufferSize, byte[] pOutBuffer, uint dwOutBufferSize, ref uint pdwBytesReturned);

        /// <summary>
        /// Imported by bare file name, so RSAEnc.dll is located through the normal DLL search order
        /// rather than the Dog folder path used above.
        /// </summary>
        [DllImport("RSAEnc.dll")]
        public static extern uint RSAData(byte[] pbPubKey, uint ulPubKeyLen, byte[] pbData, uint ulDataLen);

        #endregion
    }

    /// <summary>
    /// 64位加密狗类
    /// </summary>
    public class DogET199_64
    {
        #region 导入64位加密狗DLL库

        /// <summary>
        /// Signatures match DogET199_32 one for one and only the library file differs, so the same
        /// call site works for either bitness.
        /// </summary>
        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETEnum(byte[] pETContextList, ref uint dwET199Count);

        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETOpen(byte[] pETContextList);

        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETClose(byte[] pETContextList);

        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETVerifyPin(byte[] pETContextList, byte[] pbPin, uint dwPinLen, uint dwPinType);

        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETChangePin(byte[] pETContextList, byte[] pbOldPin, uint dwOldPinLen, byte[] pbNewPin, uint dwNewPinLen, uint dwPinType, byte byPinTryCount);

        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETExecute(byte[] pETContextList, byte[] lpszFileID, byte[] pInBuffer, uint dwInbufferSize, byte[] pOutBuffer, uint dwOutBufferSize, ref uint pdwBytesReturned);

        [DllImport("..\\..\\Dog\\ET199_64.dll")]
        public static extern uint ETControl(byte[] pETContextList, uint dwCtlCode, byte[] pInBuffer, uint dwInbufferSize, byte[] pOutBuffer, uint dwOutBufferSize, ref uint pdwBytesReturned);

        [DllImport("RSAEnc.dll")]
        public static extern uint RSAData(byte[] pbPubKey, uint ulPubKeyLen, byte[] pbData, uint ulDataLen);
        #endregion
    }

    public class DogInfo
    {
        #region  属性
        /// <summary>
        /// 用户 
        /// </summary>
        public string Customer { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 狗类型
        /// </summary>
        public string Attr { get; set; }

        /// <summary>
        /// 狗加密方式
        /// </summary>
        public DogVerType dogVerType { get; set; }
        /// <summary>
        /// 狗的类型名称
        /// </summary>
        public string DogVerName { get; set; }
        /// <summary>
        /// 是否是返版狗
        /// </summary>
        public bool IsOutSide { get; set; }
        /// <summary>
        /// 是否是设备组狗
        /// </summary>
        public bool IsDeviceGroup { get; set; }
        /// <summary>
        /// 已经返版，是否要返回原来的版本
        /// </summary>
        public bool IsOutSideAuto { get; set; }
        /// <summary>
        /// 无标牌加密狗
        /// </summary>
        public bool IsNoEncryptionPlate { get; set; }
        /// <summary>
        /// 返版后的加密方式
        /// </summary>
        public DogVerType  OutSizeDogVerType { get; set; }

        /// <summary>
        /// Created in the constructor, so the list is non-null unless a caller assigns null through
        /// the setter.
        /// </summary>
        public List<LanguageVer> LangVerList { get; set; }
        #endregion
        public DogInfo()
        {
            LangVerList = new List<LanguageVer>(); 
        }
        public void AddLangVer(LanguageVer langVer)
        {
            // Contains compares with EqualityComparer<LanguageVer>.Default, so an item equal to
            // one already present is skipped and the list keeps a single copy.
            if (!LangVerList.Contains(langVer))
            {
                LangVerList.Add(langVer);
            }
        }
    }
    /// <summary>
    /// 加密狗
    /// </summary>
    public partial class DogET199
    {
        /// <summary>
        /// 读取加密芯片
        /// </summary>
        /// <returns></returns>
        public byte[] ReadPET199()
        {
            // Any AdapterSystem value other than x32, not only x64, takes the 64-bit path.
            return AdapterSystem == SystemType.x32 ? ReadPET199_32() : ReadPET199_64();
        }


        public uint Open(byte[] pET199)
        {
            // The native result is returned as is, with no check here, so callers must interpret
            // it.
            return AdapterSystem == SystemType.x32 ? DogET199_32.ETOpen(pET199) : DogET199_64.ETOpen(pET199);
        }

        public uint Close(byte[] pET199)
        {
            return AdapterSystem == SystemType.x32 ? DogET199_32.ETClose(pET199) : DogET199_64.ETClose(pET199);
        }

        public string GetAtr(byte[] pET199)
        {
            return AdapterSystem == SystemType.x32 ? GetDogAtr32(pET199) : GetDogAtr64(pET199);
        }

        public string GetCustomer(byte[] pET199)
        {
            return AdapterSystem == SystemType.x32 ? GetDogCustomer32(pET199) : GetDogCustomer64(pET199);
        }

        public string GetSerialNo(byte[] pET199)
        {
            return AdapterSystem == SystemType.x32 ? GetDogSerialNo32(pET199) : GetDogSerialNo64(pET199);
        }

        public DogInfo GetDogInfo()
        {
            // No object is built here; the chosen 32-bit or 64-bit helper decides how the DogInfo
            // is filled.
            return AdapterSystem == SystemType.x32 ? GetDogInfo32() : GetDogInfo64();
        }

    }
}
