namespace AutoRunSettings
{
    public static class RunCommand
    {
        /// <summary>
        /// The path in double quotes, as a Run-key command needs it when the path holds spaces.
        /// </summary>
        public static string QuotePath(string path)
        {
            return "\"" + path + "\"";
        }
    }
}
