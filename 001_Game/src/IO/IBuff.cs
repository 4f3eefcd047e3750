/*
 * Describes a window into a byte array by offset and size, with a release step.
 */
namespace Game.IO
{
    public interface IBuff
    {
        byte[] data { get; }

        int offset { get; set; }

        int size { get; set; }

        void Release();
    }
}
