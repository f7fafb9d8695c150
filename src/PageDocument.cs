/*
 * Holds a page's size and its image and text entries in dictionaries keyed by string id, plus two
 * static helpers with constant results.
 */
using System.Collections.Generic;
using System.Drawing;

public  class PageDocument : ComponentBase {
    public  Size       PageSize;
    public  Dictionary<string,ImageEntry >    Images = new Dictionary<string,ImageEntry>();
    public  Dictionary<string,TextEntry>    Texts = new Dictionary<string,TextEntry>();

    
    internal static bool AlwaysTrue() { return true;}

    
    internal static bool AlwaysFalse() { return false;}
}
