namespace jTj96NEln4BNEpdrRqq
{
    public static class W99K4EEpeZ8oDSQFTNn
    {
        /// <summary>
        /// The path in double quotes, as a Run-key command needs it when the path holds spaces.
        /// </summary>
        public static string KxOWqGkDuc(string path)
        {
            return "\"" + path + "\"";
        }
    }
}
