/*
 * Holds a flag and four strings named prefix, suffix, middle and tail; construction sets each
 * string to empty, so a new instance holds no null.
 */
namespace SecondaryText
{
	using System.Runtime.CompilerServices;

	internal partial class SecondaryTextState
	{
		internal bool IsActive;

		internal string Prefix;

		internal string Suffix;

		internal string Middle;

		internal string Tail;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public SecondaryTextState()
		{
			// All four texts start empty;
			// IsActive starts false.
			Prefix = "";
			Suffix = "";
			Middle = "";
			Tail = "";
		}
	}
}
