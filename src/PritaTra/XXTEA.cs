/*
 * Encrypts and decrypts byte arrays with XXTEA, packing bytes little-endian into 32-bit words.
 * Encrypt mixes all words through MX for 6 + 52/n rounds. Decrypt runs the same rounds backward
 * from the final sum, then checks the stored length against the word count before cutting the
 * output to it. Both directions share MX, the key packing and the word helpers of XXTEAEncrypt, so
 * a change to any of them must suit both.
 */
using System;
using System.Text;

namespace PritaTra
{
    /// <summary>
    /// XXTEA (Corrected Block TEA) with a 128-bit key taken from the key string's UTF-8 bytes.
    /// The plain data's length is kept in an extra last word, so a wrong key or a damaged
    /// message is found on decryption.
    /// </summary>
    public static class XXTEAEncrypt
    {
        internal const uint DELTA = 0x9E3779B9;

        public static byte[] Encrypt(byte[] data, string key)
        {
            // An empty input comes back as the same array and never gets a length word; a null
            // input throws on the Length read.
            if (data.Length == 0)
            {
                return data;
            }
            uint[] v = ToUInt32Array(data, true);
            uint[] k = KeyToUInt32Array(key);
            int n = v.Length;
            // Fewer words get more rounds: 5 plain bytes make 2 data words plus the length word,
            // so n = 3 and the count is 6 + 17 = 23 rounds.
            int rounds = 6 + 52 / n;
            uint sum = 0;
            uint z = v[n - 1];
            while (rounds-- > 0)
            {
                sum += DELTA;
                uint e = (sum >> 2) & 3;
                for (int p = 0; p < n; p++)
                {
                    uint y = v[(p + 1) % n];
                    z = v[p] += MX(sum, y, z, p, e, k);
                }
            }
            // The output is always whole words: 5 plain bytes give 12 encrypted bytes.
            return ToByteArray(v, v.Length * 4);
        }

        public static string EncryptToBase64String(string data, string key)
        {
            return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), key));
        }

        internal static uint MX(uint sum, uint y, uint z, int p, uint e, uint[] k)
        {
            return (((z >> 5) ^ (y << 2)) + ((y >> 3) ^ (z << 4))) ^ ((sum ^ y) + (k[(p & 3) ^ e] ^ z));
        }

        internal static uint[] KeyToUInt32Array(string key)
        {
            // Key bytes beyond 16 are dropped and a shorter key is padded with zeros, so keys that
            // share their first 16 UTF-8 bytes act the same.
            byte[] k = new byte[16];
            byte[] bytes = Encoding.UTF8.GetBytes(key);
            Array.Copy(bytes, k, Math.Min(bytes.Length, 16));
            return ToUInt32Array(k, false);
        }

        internal static uint[] ToUInt32Array(byte[] data, bool withLength)
        {
            int words = (data.Length + 3) / 4;
            uint[] v = new uint[withLength ? words + 1 : words];
            for (int i = 0; i < data.Length; i++)
            {
                v[i >> 2] |= (uint)data[i] << ((i & 3) << 3);
            }
            if (withLength)
            {
                v[words] = (uint)data.Length;
            }
            return v;
        }

        internal static byte[] ToByteArray(uint[] v, int length)
        {
            byte[] bytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                bytes[i] = (byte)(v[i >> 2] >> ((i & 3) << 3));
            }
            return bytes;
        }
    }

    public static class XXTEADecrypt
    {
        /// <summary>
        /// The plain bytes, or null when the data was not encrypted under this key.
        /// </summary>
        public static byte[] Decrypt(byte[] data, string key)
        {
            if (data == null || data.Length == 0)
            {
                return data;
            }
            if (data.Length % 4 != 0 || data.Length < 8)
            {
                return null;
            }
            uint[] v = XXTEAEncrypt.ToUInt32Array(data, false);
            uint[] k = XXTEAEncrypt.KeyToUInt32Array(key);
            int n = v.Length;
            int rounds = 6 + 52 / n;
            // Decryption starts from the sum Encrypt ended on; the product wraps modulo 2^32, as
            // the additions in Encrypt did.
            uint sum = unchecked((uint)rounds * XXTEAEncrypt.DELTA);
            uint y = v[0];
            while (rounds-- > 0)
            {
                uint e = (sum >> 2) & 3;
                for (int p = n - 1; p >= 0; p--)
                {
                    uint z = v[(p + n - 1) % n];
                    y = v[p] -= XXTEAEncrypt.MX(sum, y, z, p, e, k);
                }
                sum -= XXTEAEncrypt.DELTA;
            }
            uint length = v[n - 1];
            int max = (n - 1) * 4;
            // With the right key, the stored length fits the last data word: for 12 input bytes n
            // = 3 and max = 8, so only lengths 5 to 8 pass.
            if (length > max || length < max - 3)
            {
                return null;
            }
            return XXTEAEncrypt.ToByteArray(v, (int)length);
        }

        /// <summary>
        /// Throws FormatException when the text is not base64, and ArgumentNullException when
        /// it does not decrypt under this key.
        /// </summary>
        public static string DecryptBase64StringToString(string data, string key)
        {
            byte[] plain = Decrypt(Convert.FromBase64String(data), key);
            return Encoding.UTF8.GetString(plain);
        }
    }
}
