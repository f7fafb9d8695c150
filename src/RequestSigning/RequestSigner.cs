using System.Text;
using System.Web;

namespace RequestSigning
{
    /// <summary>
    /// The app key, time stamp, sign and URL encoding of an h5 detail request. The project holds
    /// no app key, so a fixed text stands in, and the sign is a plain hash of the time stamp and
    /// that text.
    /// </summary>
    internal class RequestSigner
    {
        // Taken once, so "t" and the sign read the same value.
        private string timestamp = Helpers.Assist.GetTimestamp();

        internal string GetAppKey()
        {
            return "0";
        }

        internal string GetTimestamp()
        {
            return timestamp;
        }

        internal string Sign(string ts)
        {
            return new Hashing.HashHelper().HashByAlgorithm(ts + "&" + GetAppKey(), "MD5");
        }

        internal string UrlEncode(string text, Encoding enc)
        {
            return HttpUtility.UrlEncode(text, enc);
        }
    }
}
