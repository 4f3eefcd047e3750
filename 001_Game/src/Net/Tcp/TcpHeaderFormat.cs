/*
 * Byte codes naming how a TCP header value is encoded, from Void through Int32, numbered 0 to 4.
 */
namespace Game.Net.Tcp
{
    internal static class TcpHeaderFormat
    {
        internal const byte Void = 0;
        internal const byte CountedString = 1; // [0] Byte count[1..n] string
        internal const byte Byte = 2; // [0]=value
        internal const byte UInt16 = 3; // [0],[1]=value.
        internal const byte Int32 = 4; // [0],[1],[2].[3]=value.
    }
}
