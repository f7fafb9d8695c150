namespace AppGlobals
{
    /// <summary>
    /// The program's hidden-string hook. The strings stay hidden: the text is handed back as it is.
    /// </summary>
    public static class Decoder
    {
        public static string Decode(string s)
        {
            return s;
        }
    }
}
