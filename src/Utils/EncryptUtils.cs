using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace SyncScreenV3.Utils
{
    public class EncryptUtils
    {
        /// <summary>
        /// Key and IV of the encrypted config file format (DES, CBC, PKCS7, base64 text).
        /// </summary>
        private static readonly byte[] DesKey = Encoding.ASCII.GetBytes("SyncScr3");

        /// <summary>
        /// Turns the base64 text of an encrypted config file back into its UTF-8 text. Text that is
        /// not such a cipher throws a FormatException or CryptographicException.
        /// </summary>
        public static string DesDecrypt(string cipherText)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var des = new DESCryptoServiceProvider())
            using (var decryptor = des.CreateDecryptor(DesKey, DesKey))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// Hex MD5 digest of the UTF-8 text, in upper case when upper is true.
        /// </summary>
        public static string ComputeMd5(string text, bool upper)
        {
            using (var md5 = MD5.Create())
            {
                var hex = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
                return upper ? hex : hex.ToLowerInvariant();
            }
        }

        /// <summary>
        /// True when the whole text is a whole number, such as "12".
        /// </summary>
        public static bool IsNumeric(string text)
        {
            return text != null && Regex.IsMatch(text, "^[0-9]+$");
        }
    }
}
