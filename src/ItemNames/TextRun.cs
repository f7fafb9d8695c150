/*
 * Holds one piece of text with its language and emphasis, all empty by default.
 */
namespace ItemNames
{
    public class TextRun
    {
        public string Text;
        public string Language;
        public string Emphasis;

        public TextRun()
        {
            Text = ""; Language = ""; Emphasis = "";
        }
    }
}
