// A stand-in for the game's game server, not the real one: a room it keeps in memory.
using System;
using System.Collections.Generic;
using Game;

namespace GameServer
{
    public class Room
    {
        // the room's number, which JoinRoom and the invitations carry
        public int number;
        // the room table's id: its type and rules
        public int roomId;
        // that row of the room table: the room's size and roles
        public Room_TableItem row;
        // made by quick match: no owner, no password
        public bool quick;
        public string password = string.Empty;
        public Guid owner;
        // seats in all, bots filling those that no player takes
        public int size;
        public List<PlayerSession> players = new List<PlayerSession>();
        // the battle once the room's scene is open
        public BattleRound round;
    }
}
