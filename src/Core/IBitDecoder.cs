/*
 * Declares a decoder that is initialized on a stream, reset, finished, and read from.
 */
using System;

namespace Core
{
	interface IBitDecoder
	{
		void Initialize(System.IO.Stream inStream);
		void Reset();
		void Finish();
		byte ReadSymbol(int index);
		UInt32 ReadRange(int index, UInt32 curPos, UInt32 pointerToString);
		UInt32 ReadCode();
	}
}
