/*
 * Holds a label, value and note for one listing entry, all starting as empty strings.
 */
namespace ListingDetails
{
    public class ListingDetail
    {
        public string Label;
        public string Value;
        public string Note;

        public ListingDetail()
        {
            Label = "";

            Value = "";

            Note = "";
        }
    }
}
