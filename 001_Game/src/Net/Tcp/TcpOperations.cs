namespace Game.Net.Tcp
{
    internal static class TcpOperations
    {
        internal const ushort Request = 0; // request requiring response
        internal const ushort OneWayRequest = 1; // one way request - no response
        internal const ushort Reply = 2; // response
    }
}
