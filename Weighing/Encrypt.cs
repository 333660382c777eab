/*
 * Encrypts strings with DES under a key and IV fixed when the object is built, turning UTF-8 text
 * into lowercase hex ciphertext and back. The parameterless constructor uses built-in bytes and
 * the other takes them from the caller. A fresh encryptor or decryptor is created on each call,
 * using the provider's default CBC mode and PKCS7 padding.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Weighing
{
    public class Encrypt
    {
        private byte[] m_IV = new byte[8];
        private byte[] m_Key = new byte[8];
        private DESCryptoServiceProvider m_DES = new DESCryptoServiceProvider();

        public Encrypt()
        {
            m_Key[0]  = 1;
            m_Key[1]  = 2;
            m_Key[2]  = 3;
            m_Key[3]  = 4;
            m_Key[4]  = 5;
            m_Key[5]  = 6;
            m_Key[6]  = 7;
            m_Key[7]  = 8;

            m_IV[0]  = 249;
            m_IV[1]  = 106;
            m_IV[2]  = 101;
            m_IV[3]  = 184;
            m_IV[4]  = 74;
            m_IV[5]  = 35;
            m_IV[6]  = 254;
            m_IV[7]  = 198;

            m_DES.Key = m_Key;  // 密钥
            m_DES.IV = m_IV;   // 初始向量
        }

        /// <summary>
        /// Both arrays must be 8 bytes long, because the IV and Key setters reject other sizes for
        /// DES and construction then throws.
        /// </summary>
        public Encrypt(byte[] iba_mIV, byte[] iba_mKey)
        {
            m_DES.IV = iba_mIV;
            m_DES.Key = iba_mKey;
        }

        /// <summary>
        /// 解密。
        /// </summary>
        /// <param name="as_Data">源数据。</param>
        /// <returns >解密后的数据。</returns>
        public string doDecrypt(string as_Data)
        {
            ICryptoTransform m_uDecryptor = m_DES.CreateDecryptor(m_DES.Key, m_DES.IV); //用于解密

            try
            {
                byte[] l_uTemp = toByha(as_Data);

                byte[] l_uTt = m_uDecryptor.TransformFinalBlock(l_uTemp, 0, l_uTemp.Length); //解密

                return Encoding.UTF8.GetString(l_uTt); //返回明文
            }
            catch
            {
                // Any failure returns the input unchanged. For example, toByha turns "abc" into
                // one byte, which is not a whole 8-byte block, so decryption throws and "abc"
                // comes back.
                return as_Data; //返回原数据
            }
        }

        /// <summary>
        /// 加密。
        /// </summary>
        /// <param name="as_Data">源数据。</param>
        /// <returns >加密后的数据。</returns>
        public string doEncrypt(string as_Data)
        {
            ICryptoTransform m_uEncrypttor = m_DES.CreateEncryptor(m_DES.Key, m_DES.IV); //用于加密

            try
            {
                byte[] l_uTemp = Encoding.UTF8.GetBytes(as_Data); //明文转字节

                byte[] l_uT = m_uEncrypttor.TransformFinalBlock(l_uTemp, 0, l_uTemp.Length); //加密

                return toStr(l_uT); //返回密文
            }
            catch
            {
                // A null input makes GetBytes throw, so the caller receives an empty string rather
                // than an exception.
                return string.Empty; //返回空值
            }
        }

        /// <summary>
        /// 转换为字节。
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns>字节数组。</returns>
        private byte[] toByha(string str)
        {
            // Integer division drops a trailing odd character, so a 17-character string yields 8
            // bytes.
            byte[] l_uByha = new byte[Convert.ToInt32(str.Length / 2)];
            for (int i = 0; i < l_uByha.Length; i++)
            {
                l_uByha[i] = Convert.ToByte(str.Substring(i * 2, 2), 16); //之前byte转换为两位。现在将两位转换为一个。
            }

            return l_uByha;
        }

        /// <summary>
        /// 转字符串。
        /// </summary>
        /// <param name="buff">字节数组</param>
        /// <returns>字符串。</returns>
        private string toStr(byte[] buff)
        {
            StringBuilder l_uTemp = new StringBuilder();

            foreach (byte l_uBuff in buff)
            {
                // Convert.ToString(b, 16) omits leading zeros, so PadLeft turns 0x0A into "0a".
                // With PKCS7 padding, "abc" (3 bytes) encrypts to 8 bytes and so to 16 hex
                // characters.
                l_uTemp.Append(Convert.ToString(l_uBuff, 16).PadLeft(2, '0'));
            }

            return l_uTemp.ToString();
        }
    }
}
