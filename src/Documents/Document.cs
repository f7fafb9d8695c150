/*
 * Holds a title and an ordered list of content sections; the constructor leaves neither field
 * null.
 */
using System.Collections.Generic;

namespace Documents
{
    public class Document
    {
        public string Title;
        public List<Content.ContentSection> Blocks;

        public Document()
        {
            Title = "";
            Blocks = new List<Content.ContentSection>();
        }
    }
}
