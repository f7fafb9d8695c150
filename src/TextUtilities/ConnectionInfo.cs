/*
 * Holds an HTTP session endpoint with prefix, suffix and separator strings.
 */
namespace TextUtilities
{
    public class ConnectionInfo
    {
        public Web.Http.HttpSession Endpoint;

        public string Prefix;
        public string Suffix;
        public string Separator;
    }
}
