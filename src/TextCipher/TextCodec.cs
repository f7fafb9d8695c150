using Hashing;

namespace TextCipher
{
    public static class TextCodec
    {
        /// <summary>The trial check value of a "yyyy-MM-dd HH:mm" date text.</summary>
        public static string cAbumOQkTe(string c)
        {
            return new HashHelper().HashByAlgorithm(c, "TY");
        }
    }
}
