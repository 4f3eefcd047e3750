/*
 * Pool contract for byte arrays: take one, then hand it back.
 */
namespace Game.IO
{
    public interface IByteBufferPool
    {
        byte[] GetBuffer();
        void ReturnBuffer(byte[] buffer);
    }
}
