// A stand-in for the game's battle server, not the real one: the battle endpoint, its own 001
// ServerObject on settings battle_port. The game server admits a player to a room's scene with a
// check; a battle connection that verifies with that check enters the scene. Its loop runs the
// quick-match queues and the open rounds.
using System;
using System.Collections.Generic;
using Game;
using Game.Net;
using Game.NetObject;

namespace GameServer
{
    public class BattleHost : ServerObject
    {
        private GameHost mHost;
        private Random mRandom = new Random();
        // the check each player was handed with its room's scene
        private Dictionary<Guid, int> mChecks = new Dictionary<Guid, int>();

        public BattleHost(GameHost host)
            : base(MainLogic.singleton.pool_2K)
        {
            mHost = host;
        }

        public void Start()
        {
            Start("battle", mHost.settings.Int("battle_port"));
        }

        protected override ServerNetChannelSink Create(IChannel channel)
        {
            return new BattleConn(this, channel);
        }

        public int Admit(Room room, PlayerSession player)
        {
            int check = mRandom.Next(1, int.MaxValue);
            mChecks[player.guid] = check;
            return check;
        }

        // the player, and its room, that a verify names with the check it was handed for that scene
        public PlayerSession Verify(Guid scene, Guid guid, int check, out Room room)
        {
            room = mHost.rooms.FindScene(scene);
            int given;
            PlayerSession player = mHost.FindPlayer(guid);
            if (room == null || player == null || !room.players.Contains(player) || !mChecks.TryGetValue(guid, out given) || given != check)
            {
                room = null;
                return null;
            }
            return player;
        }

        public override void Update(TimeInfo t)
        {
            base.Update(t);
            mHost.rooms.Update();
            foreach (Room room in mHost.rooms.Rooms())
            {
                if (room.round != null)
                {
                    room.round.Update();
                }
            }
        }
    }
}
