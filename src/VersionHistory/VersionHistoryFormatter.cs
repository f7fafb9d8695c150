/*
 * Reads a plain-text release history, where each version line is followed by its note lines, adds
 * a version offset to every version, and writes the result back as indented text. FormatHistory
 * drives the flow. ParseHistory groups the lines into [version, notes] pairs, and ShiftVersions
 * rewrites each pair's version through ComputeNextVersion. FormatEntries then renders the pairs.
 * IsVersion decides which lines start a new entry, and the static getters read parts of a
 * System.Version.
 */
namespace VersionHistory
{
    public class VersionHistoryFormatter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string FormatHistory(string history, string offset)
        {
            System.Collections.Generic.List<string[]> entries =
                ShiftVersions(ParseHistory(history), offset);
            return FormatEntries(entries);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ComputeNextVersion(string version, string offset)
        {
            // Both strings must parse as System.Version with at least two parts, otherwise the
            // constructor throws, so an offset such as "1" fails here.
            System.Version baseVersion = new System.Version(version);
            System.Version offsetVersion = new System.Version(offset);
            System.Version result = new System.Version();

            // This is always true for a parsed version, so this two-part sum, e.g. "1.2" + "0.1" =
            // "1.3", is the result whenever the base has no build.
            if (GetMinor(baseVersion) >= 0)
            {
                result = new System.Version(GetMajor(baseVersion) +
                        offsetVersion.Major, baseVersion.Minor + GetMinor(offsetVersion));
            }

            // Build is -1 when the base has only two parts, so three-part output only comes from a
            // three- or four-part base, e.g. "1.2.3" + "0.1.0" = "1.3.3"; a two-part offset adds
            // no build, e.g. "1.2.3" + "1.0" = "2.2.3". Revision is never carried over.
            if (GetBuild(baseVersion) >= 0)
            {
                result = new System.Version(GetMajor(baseVersion) +
                        offsetVersion.Major, GetMinor(baseVersion) +
                        GetMinor(offsetVersion),
                        GetBuild(baseVersion) +
                        System.Math.Max(GetBuild(offsetVersion), 0));
            }

            // ToString prints only the parts that were set, so the output has two or three parts.
            return result.ToString();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<string[]> ShiftVersions(
            System.Collections.Generic.List<string[]> hist, string offset)
        {
            // This is the same list object as hist, so the caller's arrays are changed in place;
            // element 0 holds the version and element 1 holds the notes.
            System.Collections.Generic.List<string[]> entries = hist;
            for (int index = 0; index < entries.Count; index++)
            {
                // An offset that does not parse throws on the first entry; an empty list returns
                // without ever parsing the offset.
                entries[index][0] = ComputeNextVersion(entries[index][0], offset);
            }

            return entries;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string FormatEntries(System.Collections.Generic.List<string[]> hist)
        {
            string text = "";
            for (int i = 0;
                 i < hist.Count;
                 i++)
            {
                // ParseHistory joined the notes with "\n"; splitting drops the empty pieces, so
                // each note line prints once.
                string[] notes = hist[i][1].Split("\n".ToCharArray(),
                        System.StringSplitOptions.RemoveEmptyEntries);
                // Each block is the version line followed by its notes, all indented four spaces
                // with CRLF endings, and the extra CRLF leaves a blank line between blocks; an
                // empty list yields an empty string.
                string block = "    " + hist[i][0] + "\r\n";
                for (int n = 0; n < notes.Length; n++)
                {
                    block += "    " + notes[n] + "\r\n";
                }

                text += block + "\r\n";
            }

            return text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private System.Collections.Generic.List<string[]> ParseHistory(
            string history)
        {
            System.Collections.Generic.List<string[]> entries =
                new System.Collections.Generic.List<string[]>();
            // Removing carriage returns first lets CRLF and LF input split the same way, and blank
            // lines are dropped here.
            string[] lines = history.Replace("\r", "").Split(
                "\n".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            string version = "";
            string notes = "";
            for (int index = 0; index < lines.Length; index++)
            {
                string line = lines[index].Trim();
                // Any line that System.Version accepts, such as "2.0", starts a new entry, even if
                // it was meant as a note.
                if (IsVersion(line.Trim()))
                {
                    // A version with no notes is never stored, because the next version line
                    // overwrites it; e.g. "1.0", "1.1", "fix" yields only [1.1, fix].
                    if (version != "" && notes != "")
                    {
                        entries.Add(new string[] { version, notes });
                        notes = "";
                    }

                    version = line.Trim();
                }

                else
                {
                    notes += line + "\n";
                }
            }

            // Flushes the last entry, since no following version line comes to trigger it.
            if (version != "" && notes != "")
            {
                entries.Add(new string[] { version, notes });
            }

            return entries;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsVersion(string text)
        {
            // Parsing is the test: "1.2" passes, while "1" or "v1.2" throw and leave valid false.
            bool valid = false;
            try
            {
                System.Version _ = new System.Version(text);
                valid = true;
            }
            catch
            {
            }

            return valid;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public VersionHistoryFormatter()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMinor(object c)
        {
            return ((System.Version)c).Minor;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMajor(object c)
        {
            return ((System.Version)c).Major;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBuild(object c)
        {
            // Returns -1 when the version was parsed from only two parts, which is what
            // ComputeNextVersion checks.
            return ((System.Version)c).Build;
        }
    }
}
