/*
 * Provides hex-encoded MD5 and SHA-1 digests and AES-CBC encryption to and from Base64 text. The
 * string overloads turn the input and key into bytes with the caller's Encoding and then delegate
 * to the byte-array overloads. Both AES methods use the first 16 bytes of the key as the
 * initialization vector, so Encrypt_AES and Decrypt_AES round-trip with the same key and no
 * separate IV is passed. Padding comes from the framework's PKCS7 mode.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Client.Common
{
    public class Crypto
    {
         #region HASH算法

        /// <summary>
        /// MD5算法 
        /// </summary>
        /// <param name="input">字符串</param>
        /// <param name="enc">字符串编码</param>
        /// <returns>加密后字符串</returns>
        public static string Hash_MD5(String input, Encoding enc)
        {
            // The 16-byte digest becomes 32 uppercase hex characters: BitConverter gives pairs
            // such as "A1-B2-..." and the dashes are removed.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] result = md5.ComputeHash(enc.GetBytes(input));

            return BitConverter.ToString(result).Replace("-", "");
        }

        /// <summary>
        /// SHA1算法
        /// </summary>
        /// <param name="input">字符串</param>
        /// <param name="enc">字符串编码</param>
        public static string Hash_Sha1(String input, Encoding enc)
        {
            // The 20-byte SHA-1 digest becomes 40 uppercase hex characters. Callers comparing it
            // with lowercase hex must ignore case, as CheckSignature in interfaceTest does.
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] result = sha1.ComputeHash(enc.GetBytes(input));

            return BitConverter.ToString(result).Replace("-", "");
        }

        #endregion

        #region AES算法

        /// <summary>
        /// PKCS7Encoding补全
        /// </summary>
        /// <param name="input">字节数组</param>
        /// <param name="block_size">块大小</param>
        private static byte[] PKCS7Encoder(byte[] input, int block_size)
        {
            int count = input.Length;
            // Worked example: with 20 input bytes and block_size 16, pad = 16 - 4 = 12, so twelve
            // bytes of value 12 are appended, giving 32 bytes. With 32 input bytes, 32 % 16 is 0,
            // so pad is 16 and a full block of 16s is added.
            int pad = block_size - (count % block_size);

            if (pad == 0)
                pad = block_size;

            byte cpad = chr(pad);
            byte[] padbs = new byte[pad];
            for (int i = 0; i < pad; i++)
            {
                padbs[i] = cpad;
            }

            byte[] bs = new byte[count + pad];
            Array.Copy(input, bs, input.Length);
            Array.Copy(padbs, 0, bs, input.Length, pad);

            return bs;
        }

        private static byte chr(int a)
        {
            // Keeps only the low 8 bits, for example 12 becomes 0x0C.
            return (byte)(a & 0xFF);
        }

        /// <summary>
        /// PKCS7Encoding方式解码
        /// </summary>
        /// <param name="input">字节数组</param>
        /// <param name="blockSize">每块大小</param>
        private static byte[] PKCS7Decoder(byte[] input, int blockSize)
        {
            // The last byte is read as the pad length. Trailing bytes are removed only when that
            // length is between 1 and blockSize; otherwise the input is returned unchanged. The
            // other padding bytes are not checked. Empty input throws IndexOutOfRangeException.
            int pad = input[input.Length - 1];
            if (pad > 0 && pad <= blockSize)
            {
                byte[] bs = new byte[input.Length - pad];
                Array.Copy(input, 0, bs, 0, input.Length - pad);
                return bs;
            }
            return input;
        }

        /// <summary>
        /// AES加密 默认使用CBC模式
        /// </summary>
        /// <param name="input">字符串</param>
        /// <param name="key">密钥</param>
        /// <param name="enc">字符串编码</param>
        /// <returns>加密后字符串</returns>
        public static string Encrypt_AES(String input, String key, Encoding enc)
        {
            // The key text must encode to 16, 24 or 32 bytes. Otherwise the key assignment or the
            // 16-byte IV copy in the byte overload throws.
            return Encrypt_AES(enc.GetBytes(input), enc.GetBytes(key));
        }

        /// <summary>
        /// AES加密 默认使用CBC模式和PKCS7Encoding方式加密
        /// </summary>
        /// <param name="input">字节数组</param>
        /// <param name="key">密钥</param>
        /// <returns>加密后字符串</returns>
        public static string Encrypt_AES(Byte[] input, Byte[] key)
        {
            //===========进行补16位===============
            byte[] arrTemp = new byte[16];
            // Array.Copy throws ArgumentException if the key is shorter than 16 bytes. Its first
            // 16 bytes become the IV.
            Array.Copy(key, arrTemp, 16);

            SymmetricAlgorithm AES = Rijndael.Create();
            // Assigning Key below resets the key size to the key's actual length. For example, a
            // 32-character ASCII key gives 32 bytes and AES-256. A length that is not 16, 24 or 32
            // bytes throws CryptographicException.
            AES.KeySize = 256;
            AES.BlockSize = 128;
            AES.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            AES.Mode = System.Security.Cryptography.CipherMode.CBC;
            AES.Key = key;
            AES.IV = arrTemp;

            //加密   
            byte[] outputBuffer = null;
            using (MemoryStream msd = new MemoryStream())
            {
                // Disposing the CryptoStream writes the final PKCS7-padded block, so msd.ToArray
                // must run after the inner using closes. Example: 5 input bytes become one 16-byte
                // block, which is 24 Base64 characters.
                using (CryptoStream csd = new CryptoStream(msd, AES.CreateEncryptor(AES.Key, AES.IV), CryptoStreamMode.Write))
                {
                    csd.Write(input, 0, input.Length);
                }

                outputBuffer = msd.ToArray();
            }

            return Convert.ToBase64String(outputBuffer);
        }

        /// <summary>
        /// AES解密
        /// </summary>
        /// <param name="input">字节数组</param>
        /// <param name="key">密钥</param>
        /// <param name="enc">编码</param>
        public static string Decrypt_AES(string input, string key, Encoding enc)
        {
            // Restores '+' characters that arrived URL-encoded as %2B. No other escape sequences
            // are decoded.
            input = input.Replace("%2B", "+");

            // Convert.FromBase64String throws FormatException on text that is not valid Base64.
            return Decrypt_AES(Convert.FromBase64String(input), enc.GetBytes(key), enc);
        }

        /// <summary>
        /// AES解密
        /// </summary>
        public static string Decrypt_AES(byte[] input, byte[] key, Encoding enc)
        {
            ////===========进行补16位===============
            byte[] arrTemp = new byte[16];
            // Derives the IV the same way as Encrypt_AES, which is why ciphertext from that method
            // decrypts with the same key.
            Array.Copy(key, arrTemp, 16);
            SymmetricAlgorithm AES = Rijndael.Create();
            AES.KeySize = 256;
            AES.BlockSize = 128;
            AES.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
            AES.Mode = System.Security.Cryptography.CipherMode.CBC;
            AES.Key = key;
            AES.IV = arrTemp;

            //解密   
            byte[] outputBuffer = null;
            using (MemoryStream msd = new MemoryStream())
            {
                using (CryptoStream csd = new CryptoStream(msd, AES.CreateDecryptor(AES.Key, AES.IV), CryptoStreamMode.Write))
                {
                    // Closing the CryptoStream checks and strips the padding. A wrong key or
                    // altered data usually throws CryptographicException at this point.
                    csd.Write(input, 0, input.Length);
                }
                
                outputBuffer = msd.ToArray();   //返回的数据流
            }

            // The bytes are decoded with the caller's encoding, which must match the one used
            // before encrypting.
            return enc.GetString(outputBuffer);
        }

        #endregion
    }
}
