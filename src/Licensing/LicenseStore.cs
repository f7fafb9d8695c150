namespace Licensing
{
    /// <summary>Holds the validated licence key.</summary>
    internal sealed class LicenseStore
    {
        internal string Key;

        internal LicenseStore(string key)
        {
            Key = key;
        }
    }
}
