/*
 * Internal contract, extending the bit decoder, that takes four uint state words, reads a word
 * from a uint buffer and advances by a count.
 */
namespace UIntBlocks
{
    internal interface IUIntBlockProcessor : Core.IBitDecoder
    {
        void SetState(uint state0, uint state1, uint state2, uint state3);

        uint ReadWord(uint[] buffer);

        void Advance(uint count);
    }
}
