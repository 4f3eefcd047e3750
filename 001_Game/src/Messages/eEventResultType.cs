/*
 * Outcome of an event: OK is 0, TimeOut is 1.
 */
namespace Game.Messages
{
    public enum eEventResultType
    {
        OK, //成功
        TimeOut, //超时
    }
}
