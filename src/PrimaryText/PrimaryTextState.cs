/*
 * Holds a label, an integer index and a note; construction sets both strings to empty, so neither
 * starts null.
 */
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
			// Index stays 0.
			Label = "";
			Note = "";
		}
	}
}
