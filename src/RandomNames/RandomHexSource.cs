using System;
using System.Text;

namespace RandomNames
{
    /// <summary>
    /// Random names for saved pictures.
    /// </summary>
    public class RandomHexSource
    {
        private static readonly Random random = new Random();

        /// <summary>len characters drawn from alphabet.</summary>
        public string RandomString(int len, string alphabet)
        {
            StringBuilder text = new StringBuilder(len);
            for (int index = 0; index < len; index++)
            {
                text.Append(alphabet[random.Next(alphabet.Length)]);
            }
            return text.ToString();
        }

        /// <summary>
        /// A description-picture name of len characters: today's yyyyMMdd, then random hex. The
        /// picture-folder tool dates files by that prefix.
        /// </summary>
        public string DatedName(int len)
        {
            return DateTime.Now.ToString("yyyyMMdd") + RandomString(len - 8, "0123456789abcdef");
        }
    }
}
