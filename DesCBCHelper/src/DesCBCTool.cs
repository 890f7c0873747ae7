/*
 * Encrypts text with DES in CBC mode to Base64 and decrypts such Base64 back to text. The key
 * comes from the caller or, if null or empty, from the static Key, while the IV always comes from
 * the static IV. Both are ASCII-encoded and must yield the 8 bytes DES requires. As static state,
 * a change to either affects every later call in the process.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DesCBCHelper
{
    /*
     *  采用DES对称加密的CBC方式
     *  CBC两边的加密算法必须有相同的IV向量和Key值
     *  这个例子采用了8位IV向量和8位KEY值
     */

    public class DesCBCTool
    {
        private static string _iv = "YOUR_IV8";
        private static string _key = "YOURKEY8";

        /// <summary>
        /// Values are stored as given; a wrong length surfaces only when an encryptor or decryptor
        /// is created.
        /// </summary>
        public static string IV
        {
            get { return _iv; }
            set { _iv = value; }
        }

        public static string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /*
         * DES CBC 解密
         * @param string data base64格式的加密串
         * @param string key 解密秘钥，为空时，使用默认的秘钥
         * @return string 解密内容，data为空时返回空
        */

        public static string Decode(string data, string key)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                {
                    // Null or empty input returns null, not an empty string.
                    return null;
                }

                if (String.IsNullOrEmpty(key))
                {
                    key = _key;
                }

                byte[] btKey = Encoding.ASCII.GetBytes(key);
                byte[] btIV = Encoding.ASCII.GetBytes(_iv);
                // Input that is not Base64 throws FormatException here.
                byte[] Byte_EncryptionString = Convert.FromBase64String(data);

                DESCryptoServiceProvider objSymmetricAlgorithm = new DESCryptoServiceProvider();

                MemoryStream msDecrypt = new MemoryStream(Byte_EncryptionString);
                CryptoStream csDecrypt = new CryptoStream(msDecrypt, objSymmetricAlgorithm.CreateDecryptor(btKey, btIV),
                    CryptoStreamMode.Read);

                // The reader decodes the decrypted bytes as UTF-8 by default, matching the writer
                // in Encode.
                StreamReader decipher = new StreamReader(csDecrypt);
                return decipher.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /*
         * DES CBC 加密
         * @param string data 待加密字符串
         * @param string key 加密秘钥，为空时，使用默认的秘钥
         * @return string base64格式的加密串
        */

        public static string Encode(string data, string key)
        {
            try
            {
                if (String.IsNullOrEmpty(key))
                {
                    key = _key;
                }

                byte[] btKey = Encoding.ASCII.GetBytes(key);
                byte[] btIV = Encoding.ASCII.GetBytes(_iv);

                DESCryptoServiceProvider objSymmetricAlgorithm = new DESCryptoServiceProvider();

                MemoryStream msEncrypt = new MemoryStream();
                CryptoStream csEncrypt = new CryptoStream(msEncrypt,
                    objSymmetricAlgorithm.CreateEncryptor(btKey, btIV), CryptoStreamMode.Write);
                StreamWriter cipher = new StreamWriter(csEncrypt);

                cipher.Write(data);
                cipher.Flush();
                // Writes the padded last block; without it, trailing bytes are lost.
                csEncrypt.FlushFinalBlock();
                cipher.Flush();

                // GetBuffer can be longer than the written data, so only Length bytes are used;
                // e.g. 5 ASCII characters pad to 8 bytes, giving 12 Base64 characters.
                return Convert.ToBase64String(msEncrypt.GetBuffer(), 0, (int)msEncrypt.Length);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
