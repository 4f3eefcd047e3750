/*
 * Table load target: Client is 1 and Server 2, so 0 matches no member.
 */
namespace Game
{
    public enum TableInitType
    {
        Client = 1,
        Server,
    }
}
