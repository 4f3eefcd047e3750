/*
 * String encoding codes: 0 for Unicode, 1 for UTF8.
 */
namespace Game.Net.Tcp
{
    internal static class TcpStringFormat
    {
        internal const byte Unicode = 0;
        internal const byte UTF8 = 1;
    }
}
