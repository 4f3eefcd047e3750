// A stand-in for the game's game server, not the real one: the player's rooms: quick match, creating and joining a room.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        public void QuickJoinRoom(int roomid)
        {
            client.Send("QuicklySearchNotFind");
        }

        public void CreateRoom(int roomid)
        {
            client.Send("JoinRoomError", EnterRoomResult.NotFindTeam);
        }

        public void JoinRoom(int roomid, string code)
        {
            client.Send("JoinRoomError", EnterRoomResult.NotFindTeam);
        }

        public void ExitQuicklyBattle()
        {
        }
    }
}
