/*
 * Holds a link's href and text, both starting as empty strings.
 */
namespace Links
{
    public class LinkEntry
    {
        public string Href; //href url         
        public string Text;

        public LinkEntry()
        {
            Href = "";
            Text = "";
        }
    }
}
