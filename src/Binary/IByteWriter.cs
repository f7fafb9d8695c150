/*
 * Declares a contract for types that accept a byte array and write it out.
 */
namespace Binary
{
    public interface IByteWriter
    {
        void WriteBytes(byte[] data);
    }
}
