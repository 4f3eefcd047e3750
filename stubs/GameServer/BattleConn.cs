// A stand-in for the game's battle server, not the real one: one client's battle connection.
using Game;
using Game.Net;
using Game.NetObject;

namespace GameServer
{
    public class BattleConn : ServerNetChannelSink
    {
        public BattleConn(ServerObject host, IChannel channel)
            : base(host, channel)
        {
        }
    }
}
