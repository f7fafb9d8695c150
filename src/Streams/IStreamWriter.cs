/*
 * Declares a contract for types that write to a Stream the caller passes in.
 */
namespace Streams
{
    public interface IStreamWriter
    {
        void WriteStream(System.IO.Stream stream);
    }
}
