// A stand-in for the game's battle server, not the real one: one room's battle scene and its round.
using System;
using Game.Battles.Datas;

namespace GameServer
{
    public class BattleRound
    {
        private GameHost mHost;
        private Room mRoom;

        public Guid sceneGuid = Guid.NewGuid();

        public BattleRound(GameHost host, Room room)
        {
            mHost = host;
            mRoom = room;
        }

        // what EnterSceneStart carries
        public SceneAsyncData SceneData()
        {
            return new SceneAsyncData { guid = sceneGuid, room_id = mRoom.number };
        }

        // what EnterSceneEnd carries: every seat, the players and the bots
        public ScenePlayersData PlayersData(PlayerSession viewer)
        {
            return new ScenePlayersData();
        }

        // the player's client has entered the scene on this battle connection
        public void Enter(BattleConn conn, PlayerSession player)
        {
        }

        // the battle connection closed
        public void Leave(BattleConn conn)
        {
        }

        // each loop of the server
        public void Update()
        {
        }
    }
}
