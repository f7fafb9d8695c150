namespace StartupApp
{
    /// <summary>
    /// Start-time flags: the activation mode (the module code, set by RunStartupSequence) and the
    /// trial length in days (nothing sets it, so 0 = no time limit).
    /// </summary>
    public static class StartupFlags
    {
        public static int dwTWbWhJxf;

        public static int zubWRf1wPm;
    }
}
