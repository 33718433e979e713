using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace GWatch
{
    /// <summary>
    /// Encrypts and decrypts short ASCII strings with TripleDES, using a key derived from a seed.
    /// </summary>
    public class Crypto
    {
        public Crypto()
        {
        }

        // Generates a TripleDES encrypted key from the input string
        static public string encrypt3des(string input, string key_seed)
        {
            // Generates a Str[24] key from the first 24 characters of the MD5 checksum of key_seed
            string key = Crypto.MD5SUM(System.Text.Encoding.ASCII.GetBytes(key_seed)).Substring(0, 24);

            // Encryption data preparation
            input = input.Trim();
            ASCIIEncoding ascii = new ASCIIEncoding();
            TripleDES DES = TripleDES.Create();
            // Zero padding fills the last 8-byte block; for example, 5 ASCII bytes encrypt to 8.
            // Decryption trims those zero bytes off again.
            DES.Padding = PaddingMode.Zeros;
            // ECB uses no IV, so the same input and seed always give the same output.
            DES.Mode = CipherMode.ECB;

            // The 24 hex characters become 24 ASCII bytes, the 192-bit key size TripleDES accepts.
            DES.Key = ascii.GetBytes(key);
    

            DES.GenerateIV();

            MemoryStream ms = new MemoryStream();
            CryptoStream cs_encrypt = new CryptoStream(ms, DES.CreateEncryptor(), CryptoStreamMode.Write);
            // The encoder replaces non-ASCII characters before encryption.
            cs_encrypt.Write(ascii.GetBytes(input), 0, ascii.GetByteCount(input));
            cs_encrypt.FlushFinalBlock();

            byte[] buffer = ms.ToArray();
            ms.Close();
            cs_encrypt.Close();
            // Convert the resulting buffer to a Base64 String
            return Convert.ToBase64String(buffer, 0, buffer.GetLength(0)).Trim();            
        }

        // Decrypts a TripleDES encrypted key from the input string.
        static public string decrypt3des(string input, string key_seed)
        {
            // Generates a Str[24] key from the first 24 characters of the MD5 checksum of key_seed
            string key = Crypto.MD5SUM(System.Text.Encoding.ASCII.GetBytes(key_seed)).Substring(0, 24);

            // Decryption data preparation
            ASCIIEncoding ascii = new ASCIIEncoding();
            TripleDES DES = TripleDES.Create();
            DES.Padding = PaddingMode.Zeros;
            DES.Mode = CipherMode.ECB;

            // This must derive the key exactly as encrypt3des does, or decryption yields wrong
            // bytes.
            DES.Key = ascii.GetBytes(key);

            // Input that is not valid Base64 throws FormatException.
            byte[] input_buffer = Convert.FromBase64String(input);
            MemoryStream ms = new MemoryStream(input_buffer, 0, input_buffer.Length);
            ICryptoTransform decryptor = DES.CreateDecryptor();
            CryptoStream cs_decrypt = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);

            StreamReader srDecrypt = new StreamReader(cs_decrypt);
            string output = srDecrypt.ReadToEnd().TrimEnd('\0');
            srDecrypt.Close();
            decryptor.Dispose();
            DES.Clear();
            return output;
        }

        // Returns the checksum string of the input buffer
        private static string MD5SUM(byte[] FileOrText)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            string result = BitConverter.ToString(md5.ComputeHash(FileOrText));
            result = result.Replace("-", "");
            // Produces 32 lowercase hex characters from the 16-byte hash; the callers keep the
            // first 24.
            return result.ToLower();
        }

    }
}
