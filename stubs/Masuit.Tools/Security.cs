// Stand-in for the Masuit.Tools security helpers, which no registry here serves: RSA with an XML key
// and DES with a text key, done by the framework's own crypto. Blank text stays blank both ways.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Masuit.Tools.Security
{
    public static class RsaCrypt
    {
        public static string RSAEncrypt(string content, string publicKey)
        {
            if (string.IsNullOrEmpty(content))
                return string.Empty;
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(content), false));
            }
        }

        public static string RSADecrypt(string content, string privateKey)
        {
            if (string.IsNullOrWhiteSpace(content))
                return string.Empty;
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(content), false));
            }
        }
    }

    public static class Encrypt
    {
        public static string DesEncrypt(string content, string key)
        {
            if (string.IsNullOrEmpty(content))
                return string.Empty;
            using (var des = CreateDes(key))
            {
                byte[] data = Encoding.UTF8.GetBytes(content);
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DesDecrypt(string content, string key)
        {
            if (string.IsNullOrWhiteSpace(content))
                return string.Empty;
            using (var des = CreateDes(key))
            {
                byte[] data = Convert.FromBase64String(content);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        // DES takes an eight-byte key; the text key is cut or padded to that length and serves
        // as the IV too.
        private static DES CreateDes(string key)
        {
            byte[] bytes = new byte[8];
            Array.Copy(Encoding.UTF8.GetBytes(key ?? string.Empty), bytes, Math.Min(8, Encoding.UTF8.GetByteCount(key ?? string.Empty)));
            var des = DES.Create();
            des.Key = bytes;
            des.IV = bytes;
            return des;
        }
    }
}
