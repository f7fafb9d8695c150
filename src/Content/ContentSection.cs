/*
 * Holds one section of content: identifier, caption and summary strings plus an ordered list of
 * text runs, all starting non-null.
 */
using ItemNames;

using System.Collections.Generic;

namespace Content
{
    public class ContentSection
    {
        public string TopicId;
        public string Id;
        public string Caption;
        public string Summary;

        public List<ItemNames.TextRun> Runs;

        public ContentSection()
        {
            TopicId = ""; Id = ""; Caption = ""; Summary = "";
            Runs = new List<ItemNames.TextRun>();
        }
    }


}
