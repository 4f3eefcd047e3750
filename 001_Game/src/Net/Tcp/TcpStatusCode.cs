/*
 * Status codes: 0 for success, 1 for a generic error.
 */
namespace Game.Net.Tcp
{
    internal static class TcpStatusCode
    {
        internal const ushort Success = 0;
        internal const ushort GenericError = 1;
    }
}
