/*
 * Static helpers that build millisecond timestamp strings, divide integers rounding up, add a
 * trailing backslash to a path and open a URL through the shell. The public methods do their work
 * through small internal methods that take and return object and cast to string at each call, so
 * passing a non-string value to one of them throws InvalidCastException. The class holds no state.
 */
using System;

namespace Helpers
{
    public partial class Assist
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetTimestamp()
        {
            // Format 0 yields whole milliseconds with no decimal part.
            return (string)FormatTimestampAsObject(0);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string FormatTimestamp(int format)
        {
            string result = "";
            // The elapsed time counts from 08:00 on 1 January 1970, and both this value and
            // DateTime.Now are read as local clock times.
            DateTime epoch = new DateTime(1970, 1, 1, 8, 0, 0);
            TimeSpan elapsed = ElapsedSince(DateTime.Now, epoch);
            double milliseconds = elapsed.TotalMilliseconds;
            if (format == 0)
            {
                // "F0" rounds rather than truncates, so 1234.5678 ms becomes "1235".
                result = milliseconds.ToString("F0");
            }
            else if (format == 1)
            {
                // "F3" keeps three decimals, so 1234.5678 becomes "1234.568" and then "1234_568".
                // Any format other than 0 or 1 returns the empty string.
                result = (string)ReplaceText(milliseconds.ToString("F3"), ".", "_");
            }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int DivideRoundUp(int dividend, int divisor)
        {
            int result = 0;
            // A zero dividend or a zero divisor returns 0 instead of dividing.
            if (dividend != 0 && divisor != 0)
            {
                double exact = (double)dividend / (double)divisor;
                result = dividend / divisor;
                // Integer division truncates toward zero, so bumping the result when the exact
                // quotient is larger gives the ceiling: 7/2 gives 3.5 over 3, so 4; -7/2 gives
                // -3.5 against -3, so -3 stays.
                if (exact > result)
                {
                    result++;
                }
            }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string EnsureTrailingBackslash(string path)
        {
            string result = "";
            // An empty path returns empty with no backslash added, and a null path throws
            // NullReferenceException before any comparison with the last character.
            if (AreEqual(path, ""))
            {
                return result;
            }
            if (IsNotEqual(path.Substring(GetLength(path) - 1, 1), "\\"))
            {
                result = (string)ConcatStrings(path, "\\");
            }
            else
            {
                result = path;
            }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void OpenInBrowser(string url)
        {
            try
            {
                ((System.Diagnostics.Process)StartProcess(url))?.Dispose();
            }
            catch
            {
                // Any failure of the shell start falls back to Internet Explorer with the URL as
                // its argument, and an exception from this fallback is not caught.
                System.Diagnostics.Process.Start("IEXPLORE.EXE", url)?.Dispose();
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Assist()
        {
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatTimestampAsObject(int format)
        {
            return FormatTimestamp(format);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static TimeSpan ElapsedSince(DateTime now, DateTime start)
        {
            return now - start;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreEqual(object left, object right)
        {
            // The casts make == compare string contents; on plain object operands it would compare
            // references.
            return (string)left == (string)right;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetLength(object text)
        {
            return ((string)text).Length;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNotEqual(object left, object right)
        {
            return (string)left != (string)right;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object StartProcess(object fileName)
        {
            return System.Diagnostics.Process.Start((string)fileName);
        }
    }
}
