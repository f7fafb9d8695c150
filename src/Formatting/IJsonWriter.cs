/*
 * Declares a writer that opens and closes arrays and objects and writes names and string values.
 */
namespace Formatting {
	public interface IJsonWriter {
		void WriteBeginArray();
		void WriteBeginObject();
		void WriteEndArray();
		void WriteEndObject();
		void WriteName(string nam);
		void WriteValue(string val);
	}
}
