namespace PrimaryText
{
	using System;

	using System.Runtime.CompilerServices;

	internal partial class PrimaryTextState
	{
		internal string Label;

		internal int Index;

		internal string Note;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public PrimaryTextState()
		{
			// Set before the call below, so it never sees null strings; Index stays 0.
			Label = "";
			Note = "";
			xEeb2JOMeH08O8FuAbY(this);
		}

		static void xEeb2JOMeH08O8FuAbY(object o) { }
	}
}
