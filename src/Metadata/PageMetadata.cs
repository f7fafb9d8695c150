/*
 * Holds three text fields, which the constructor sets to empty strings rather than null.
 */
namespace Metadata
{
    public class PageMetadata
    {
        public string PrimaryText;

        public string SecondaryText;

        public string TertiaryText;
        public PageMetadata()
        { PrimaryText = "";SecondaryText = ""; TertiaryText = ""; }
    }
}
