/*
 * Only two values exist: Post aliases Net (0), while Room and client alias Ensure (1).
 */
namespace Game.NetObject
{
    public enum eNetQueueType
    {
        Net,
        Ensure,
        Post = Net,
        Room = Ensure,
        client = Ensure,
    }
}
