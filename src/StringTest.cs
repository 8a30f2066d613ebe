/*
 * String utilities: DES encryption and decryption that share one key string, regex filters that
 * keep or drop ASCII digits, and a password hashing helper built on FormsAuthentication.
 * DesDecrypt reverses DesEncrypt: Base64 text becomes bytes again, is decrypted with the same key
 * and IV, and is read back as UTF-16.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;

namespace JalsaVel
{
    public class StringTest
    {
        /// <summary>
        /// Used as both DES key and IV. Encoding.Unicode turns each character into two bytes, so
        /// the string must have exactly four characters to give the 8 bytes DES requires.
        /// </summary>
        static string encryptKey = "XXXX";
        /// <summary>
        /// DES加密
        /// </summary>
        public static string DesEncrypt(string str)
        {
            // Runs in the provider's default CBC mode with PKCS7 padding, so the ciphertext is a
            // multiple of 8 bytes before Base64, e.g. a 3-character input is 6 UTF-16 bytes and
            // pads to 8.
            DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
            byte[] keyIV = Encoding.Unicode.GetBytes(encryptKey);
            byte[] inputByteArray = Encoding.Unicode.GetBytes(str);
            MemoryStream ms = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(ms, provider.CreateEncryptor(keyIV, keyIV), CryptoStreamMode.Write);
            cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(ms.ToArray());

        }
        /// <summary>
        /// DES解密
        /// </summary>
        public static string DesDecrypt(string str)
        {
            // Empty input returns empty, as does any failure inside the try, such as invalid
            // Base64 or a padding error from mismatched key bytes.
            if (str.Length == 0)
            {
                return "";
            }
            try
            {
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                byte[] keyIV = Encoding.Unicode.GetBytes(encryptKey);
                byte[] inputByteArray = Convert.FromBase64String(str);
                MemoryStream ms = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(ms, provider.CreateDecryptor(keyIV, keyIV), CryptoStreamMode.Write);
                cryptoStream.Write(inputByteArray, 0, inputByteArray.Length);
                cryptoStream.FlushFinalBlock();
                return Encoding.Unicode.GetString(ms.ToArray());

            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 去除非数字字符
        /// </summary>
        public static string RemoveNotNumber(string key)
        {
            // Keeps only ASCII digits, e.g. "a1-b2" gives "12"; RemoveNumber applies the opposite
            // filter and gives "a-b".
            return Regex.Replace(key, @"[^0-9]", "");
        }
        /// <summary>
        /// 去除数字
        /// </summary>
        public static string RemoveNumber(string key)
        {
            return Regex.Replace(key, @"[0-9]", "");

        }
        /// <summary>
        /// 用户密码加密方法
        /// </summary>
        /// <param name="PasswordString">加密前的字符串</param>
        /// <param name="PasswordFormat">SHA1或MD5，其他值时原样返回</param>
        /// <returns>已加密过后的字符串</returns>
        public static string EncryptPassword(string PasswordString, string PasswordFormat)
        {
            // The format match is case-sensitive. "SHA1" and "MD5" return uppercase hex digests of
            // 40 and 32 characters, while any other value, including "sha1", returns the input
            // unchanged.
            if (PasswordString == "" || PasswordFormat == "")
            {
                return "";
            }

            string ret = null;
            if ("SHA1".Equals(PasswordFormat))
            {
                ret = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(PasswordString, "SHA1");
            }
            else if ("MD5".Equals(PasswordFormat))
            {
                ret = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(PasswordString, "MD5");
            }
            else
            {
                ret = PasswordString;
            }

            return ret;
        }
    }
}
