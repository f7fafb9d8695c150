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
			// All four texts are emptied before the call below runs, so it never sees null;
			// IsActive starts false.
			Prefix = "";
			Suffix = "";
			Middle = "";
			Tail = "";
			w0n5OL2frNUk6Ij8bvD(this);
		}

		static void w0n5OL2frNUk6Ij8bvD(object o) { }
	}
}
