/*
 * Struct carrying one ulong id for an async message event.
 */
namespace Game
{
    public struct MessageEventAsync
    {
        public ulong id;
    }
}
