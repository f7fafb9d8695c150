/*
 * Declares a transform from a source stream to an output stream, given two lengths and an
 * IRangeReporter for progress.
 */
using System.IO;

namespace Transforms {
	using Processing;
	public interface IStreamTransformer {
		void Transform(Stream srcStr, Stream outStr, long srcLen, long outLen, Processing.IRangeReporter prog);
	}
}
