using CityRegions;
using TextTools;
using Xunit;

namespace ItemDownloader.Tests
{
    // The rules every scraped page and every CSV row rest on, and the cipher and version steps.
    public class TextRulesTests
    {
        [Fact]
        public void ExtractBetween_IgnoresCase_AndGivesEmptyWhenATagIsMissing()
        {
            Assert.Equal("9.90", TextExtractor.ExtractBetween("a PRICE:9.90, b", "price:", ","));
            // A missing end tag gives empty, not the rest of the text.
            Assert.Equal("", TextExtractor.ExtractBetween("price:9.90", "price:", ","));
            Assert.Equal("", TextExtractor.ExtractBetween("9.90,", "price:", ","));
        }

        [Fact]
        public void ExtractAllBetween_GivesEachPairInOrder()
        {
            Assert.Equal(new[] { "a", "b" }, TextExtractor.ExtractAllBetween("<i>a</i><I>b</I><i>c", "<i>", "</i>"));
        }

        [Fact]
        public void TruncateToBytes_NeverSplitsAWideCharacter()
        {
            // Every character here takes more than one byte. With a limit of 3 only the first
            // character fits, and the cut falls before a character, never through it.
            Assert.Equal("中", TextExtractor.TruncateToBytes("中文", 3));
            // "ab中" fits 5 bytes exactly, and the next character is dropped whole.
            Assert.Equal("ab中", TextExtractor.TruncateToBytes("ab中文", 5));
            Assert.Equal("short", TextExtractor.TruncateToBytes("short", 60));
        }

        [Fact]
        public void SplitByString_DropsTheSeparatorInAnyCase()
        {
            Assert.Equal(new[] { "a", "b" }, TextExtractor.SplitByString("a<BR>b", "<br>", System.StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void FindCityRegion_SplitsShipFromIntoProvinceAndCity()
        {
            var locator = new CityLocator();
            Assert.Equal(new[] { "浙江", "杭州" }, locator.FindCityRegion("浙江杭州"));
            // Empty input falls back to 北京 for both parts.
            Assert.Equal(new[] { "北京", "北京" }, locator.FindCityRegion(""));
            // A city alone is paired with its province.
            Assert.Equal(new[] { "浙江", "杭州" }, locator.FindCityRegion("杭州"));
        }

        [Fact]
        public void NormalizeUrl_AddsSchemeAndStripsTheSizeSuffix()
        {
            var locator = new CityLocator();
            // "//" gets https, and the "_60x60q90.jpg" size suffix is cut back to the first
            // ".jpg".
            Assert.Equal("https://img.example/p/a.jpg", locator.NormalizeUrl("//img.example/p/a.jpg_60x60q90.jpg"));
            Assert.Equal("http://img.example/a.jpg", locator.NormalizeUrl("http://img.example/a.jpg"));
            Assert.Equal("https://img.example/a.jpg", locator.NormalizeUrl("img.example/a.jpg"));
            // The scheme is recognised in any case and kept as written.
            Assert.Equal("HTTP://img.example/a.jpg", locator.NormalizeUrl("HTTP://img.example/a.jpg"));
        }

        [Fact]
        public void Rc2_GivesBackChineseTextAsItWasEncrypted()
        {
            var crypto = new Crypto.CryptoHelper();
            // Text encrypted and then decrypted with the same key and algorithm comes back
            // unchanged.
            Assert.Equal("宝贝标题", crypto.DecryptWithAlgorithm(crypto.EncryptWithAlgorithm("宝贝标题", "RA", "RC2"), "RA", "RC2"));
        }

        [Fact]
        public void OemVersionStep_OfTwoParts_KeepsTheBuild()
        {
            // "1.1.0" stepped with a two-part "1.0" gives "2.1.0". The first part goes up by one
            // and the build part stays.
            Assert.Equal("2.1.0", new VersionHistory.VersionHistoryFormatter().ComputeNextVersion("1.1.0", "1.0"));
        }
    }
}
