/*
 * Holds a record's list content as two public lists, one of plain text items and one of entries,
 * alongside two helpers that return fixed results.
 */
using System.Collections.Generic;


namespace Models
{
    public class ListDocument : RecordBase
    {
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue() { return true; }
        
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse() { return false; }
        public List<string> TextItems;
        public List<SflItem> Entries;
    }
}
