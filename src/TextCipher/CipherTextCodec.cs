/*
 * Converts strings to and from Base64 of their UTF-8 bytes, and encrypts or decrypts text through
 * Crypto.CryptoHelper under a two-character tag. EncryptRandom picks one of twelve tags, sends
 * "3x" tags to DES and "Rx" tags to RC2, and prepends the tag to the helper's output. DecryptSplit
 * reads that tag back off the front to choose the same algorithm, and both pass the tag to the
 * helper as its second argument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace TextCipher
{
    public class CipherTextCodec
    {
        /// <summary>
        /// Created on the first EncryptRandom call and reused afterwards, seeded with the current
        /// millisecond (0 to 999).
        /// </summary>
        private Random random;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EncodeToBase64(string c)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(c));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecodeFromBase64(string c)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(c));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string EncryptRandom(string c)
        {
            string text2 = "";
            string[] array = new string[]
            {
                "3A",
                "3B",
                "3C",
                "3D",
                "3E",
                "3F",
                "RA",
                "RB",
                "RC",
                "RD",
                "RE",
                "RF"
            };
            if (random == null)
            {
                random = new Random(DateTime.Now.Millisecond);
            }
            // Next(12) returns 0 to 11, one index per tag; for example, 7 selects "RB", which goes
            // to RC2.
            int num = random.Next(array.Length);
            string text3 = array[num];
            if (text3 == "3A" || text3 == "3B" || text3 == "3C" || text3 == "3D" || text3 == "3E" || text3 == "3F")
            {
                text2 = text3 + new Crypto.CryptoHelper().EncryptWithAlgorithm(c, text3, "DES");
            }
            else if (text3 == "RA" || text3 == "RB" || text3 == "RC" || text3 == "RD" || text3 == "RE" || text3 == "RF")
            {
                text2 = text3 + new Crypto.CryptoHelper().EncryptWithAlgorithm(c, text3, "RC2");
            }
            return text2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string DecryptSplit(string c)
        {
            string text = "";
            // Two characters or fewer leave no text after the tag, so an empty string is returned.
            if (c.Length <= 2)
            {
                return text;
            }
            string text2 = c.Substring(0, 2);
            // For "RBxyz" the tag is "RB" and "xyz" goes to the helper.
            string c2 = c.Substring(2, c.Length - 2);
            if (text2 == "3A" || text2 == "3B" || text2 == "3C" || text2 == "3D" || text2 == "3E" || text2 == "3F")
            {
                text = new Crypto.CryptoHelper().DecryptWithAlgorithm(c2, text2, "DES");
            }
            else if (text2 == "RA" || text2 == "RB" || text2 == "RC" || text2 == "RD" || text2 == "RE" || text2 == "RF")
            {
                text = new Crypto.CryptoHelper().DecryptWithAlgorithm(c2, text2, "RC2");
            }
            // A tag matching neither group skips both branches, and the empty string is returned.
            return text;
        }
    }
}
