/*
 * Holds three option strings that have no defaults, so each starts as null.
 */
namespace Configuration
{
    public class ScrapeSettings
    {
        public string FirstOption;
        public string SecondOption;
        public string ThirdOption;
    }
}
