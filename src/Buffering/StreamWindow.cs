/*
 * Keeps a fixed-size circular byte window, filled one byte at a time or by copying earlier bytes,
 * and writes the unflushed span to an attached stream. SetCapacity must run before any writing so
 * that the buffer exists. position is the next write slot and streamPosition is where unflushed
 * bytes begin; both wrap to zero at the window end. FillFromStream can preload the tail of an
 * existing stream so that later copies can reach back into it.
 */
using System.IO;
using System.Runtime.CompilerServices;

namespace Buffering
{
	public partial class StreamWindow
	{
		private byte[] buffer;
		private uint position;
		private uint windowSize;
		private uint streamPosition;
		private Stream stream;
		public uint StreamLength;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SetCapacity(uint size)
		{
			// The buffer is reallocated only when the size changes. Reusing the same capacity
			// keeps the old bytes but resets both cursors.
			if (windowSize != size)
			{
				buffer = new byte[size];
			}
			windowSize = size;
			position = 0u;
			streamPosition = 0u;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AttachStream(Stream target, bool keepContents)
		{
			// Closing first flushes any pending bytes into the previous stream before the new
			// stream replaces it.
			Close();
			stream = target;
			if (!keepContents)
			{
				streamPosition = 0u;
				position = 0u;
				StreamLength = 0u;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool FillFromStream(Stream source)
		{
			long length = GetStreamLength(source);
			uint remaining;
			// Only the last windowSize bytes are loaded. For a 10-byte stream and a 4-byte window,
			// remaining is 4 and reading starts at offset 6.
			if (length >= windowSize)
			{
				remaining = windowSize;
			}
			else
			{
				remaining = (uint)length;
			}
			StreamLength = remaining;
			SetStreamPosition(source, length - remaining);
			position = streamPosition = 0u;
			while (remaining > 0u)
			{
				uint chunk = windowSize - position;
				if (remaining < chunk)
				{
					chunk = remaining;
				}
				int read = ReadStream(source, buffer, (int)position, (int)chunk);
				// A zero-byte read before the count is reached means the stream ended early, so
				// the method reports failure.
				if (read == 0)
				{
					return false;
				}
				remaining -= (uint)read;
				position += (uint)read;
				streamPosition += (uint)read;
				if (position == windowSize)
				{
					position = streamPosition = 0u;
				}
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Close()
		{
			Flush();
			stream = null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Flush()
		{
			uint size = position - streamPosition;
			if (size == 0u)
			{
				return;
			}
			WriteStream(stream, buffer, (int)streamPosition, (int)size);
			if (position >= windowSize)
			{
				position = 0u;
			}
			streamPosition = position;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void CopyMatch(uint distance, uint length)
		{
			// Unsigned subtraction wraps around when the source lies before index 0, and adding
			// windowSize brings it back into range. For example, window 8, position 2 and distance
			// 4 give index 5. Distance 0 means the byte just written, and copying byte by byte
			// lets a copy overlap its own output.
			uint source = position - distance - 1u;
			if (source >= windowSize)
			{
				source += windowSize;
			}
			while (length > 0u)
			{
				if (source >= windowSize)
				{
					source = 0u;
				}
				buffer[position++] = buffer[source++];
				if (position >= windowSize)
				{
					Flush();
				}
				length--;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteByte(byte value)
		{
			buffer[position++] = value;
			if (position >= windowSize)
			{
				Flush();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public byte PeekByte(uint distance)
		{
			uint index = position - distance - 1u;
			if (index >= windowSize)
			{
				index += windowSize;
			}
			return buffer[index];
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public StreamWindow()
		{
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static long GetStreamLength(object target)
		{
			return ((Stream)target).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetStreamPosition(object target, long value)
		{
			((Stream)target).Position = value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ReadStream(object target, object data, int offset, int count)
		{
			return ((Stream)target).Read((byte[])data, offset, count);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void WriteStream(object target, object data, int offset, int count)
		{
			((Stream)target).Write((byte[])data, offset, count);
		}

		static void InitializeInstance(object o) { }
	}
}
