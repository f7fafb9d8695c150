/*
 * Groups four text fields with a list of ListingDetail entries; the constructor sets each string
 * to empty and creates an empty list, so none start null.
 */
using System.Collections.Generic;

namespace Listings
{
    public class Listing
    {
        public string Headline;
        public string Subtitle;
        public string Footer;
        public string Caption;
        public List<ListingDetails.ListingDetail> Details;
        public Listing()
        {
            Headline = "";
            Details = new List<ListingDetails.ListingDetail>();

            Footer = "";
            Subtitle = "";
            Caption = "";
        }
    }
}
