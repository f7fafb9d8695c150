namespace Soft_Skin
{
    /// <summary>
    /// Shared values of the login screens. LoginCode holds the last captcha typed into TbLoginCode.
    /// </summary>
    public static class AppResources
    {
        public static string LoginCode;
    }
}
