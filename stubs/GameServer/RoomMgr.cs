// A stand-in for the game's game server, not the real one: the rooms it keeps in memory (numbers,
// passwords, the room table's sizes and level limits) and the quick-match queues, one a room id,
// whose players get a room of their own once it is full or has waited quick_match_wait seconds
// (the round's bots take the seats left). A player in a room is sent to its battle scene.
using System;
using System.Collections.Generic;
using Game;

namespace GameServer
{
    public class RoomMgr
    {
        private GameHost mHost;
        private Random mRandom = new Random();
        private Dictionary<int, Room> mRooms = new Dictionary<int, Room>();
        private Dictionary<int, List<PlayerSession>> mQueues = new Dictionary<int, List<PlayerSession>>();
        private Dictionary<int, DateTime> mQueueSince = new Dictionary<int, DateTime>();

        public RoomMgr(GameHost host)
        {
            mHost = host;
        }

        public List<Room> Rooms()
        {
            return new List<Room>(mRooms.Values);
        }

        public Room Find(int number)
        {
            Room room;
            mRooms.TryGetValue(number, out room);
            return room;
        }

        public Room RoomOf(PlayerSession player)
        {
            foreach (Room room in mRooms.Values)
            {
                if (room.players.Contains(player))
                {
                    return room;
                }
            }
            return null;
        }

        public Room FindScene(Guid sceneGuid)
        {
            foreach (Room room in mRooms.Values)
            {
                if (room.round != null && room.round.sceneGuid == sceneGuid)
                {
                    return room;
                }
            }
            return null;
        }

        // the room table's row, when the room type's level lets the player in
        public EnterRoomResult Check(int roomId, PlayerSession player, out Room_TableItem row)
        {
            row = TableBaseMgr.singleton._Room_Table.GetItemByID(roomId);
            if (row == null)
            {
                return EnterRoomResult.NotFindTeam;
            }
            roomtype_s type = TableBaseMgr.singleton.room_type_table.GetItemByID(row.roomtype);
            if (type != null && player.data.baseInfo.level < type.level)
            {
                return EnterRoomResult.MinLv;
            }
            return EnterRoomResult.Succeed;
        }

        public Room Create(Room_TableItem row, PlayerSession owner, bool quick)
        {
            int number;
            do
            {
                number = mRandom.Next(100000, 1000000);
            }
            while (mRooms.ContainsKey(number));
            Room room = new Room
            {
                number = number,
                roomId = row.id,
                row = row,
                quick = quick,
                size = row.player_count,
                password = quick ? string.Empty : mRandom.Next(1000, 10000).ToString(),
                owner = owner != null ? owner.guid : Guid.Empty,
            };
            mRooms.Add(number, room);
            return room;
        }

        public EnterRoomResult Join(Room room, PlayerSession player, string password)
        {
            if (room == null)
            {
                return EnterRoomResult.NotFindTeam;
            }
            if (room.players.Contains(player))
            {
                Enter(room, player);
                return EnterRoomResult.Succeed;
            }
            if (room.password.Length > 0 && room.password != password)
            {
                return EnterRoomResult.PassError;
            }
            if (room.round != null && room.round.started)
            {
                return EnterRoomResult.HasStart;
            }
            if (room.players.Count >= room.size)
            {
                return EnterRoomResult.HasFull;
            }
            Room_TableItem row;
            EnterRoomResult result = Check(room.roomId, player, out row);
            if (result != EnterRoomResult.Succeed)
            {
                return result;
            }
            Enter(room, player);
            return EnterRoomResult.Succeed;
        }

        // into the room and on to its battle scene, with a check the battle server verifies
        public void Enter(Room room, PlayerSession player)
        {
            Leave(player, room);
            if (!room.players.Contains(player))
            {
                room.players.Add(player);
            }
            if (room.round == null)
            {
                room.round = new BattleRound(mHost, room);
            }
            int check = mHost.battle.Admit(room, player);
            player.client.Send("EnterBattleScene", mHost.settings["host"], mHost.settings.Int("battle_port"), room.round.sceneGuid, check);
        }

        // out of the room it is in (but for keep) and out of the quick-match queues
        public void Leave(PlayerSession player, Room keep = null)
        {
            Dequeue(player);
            Room room = RoomOf(player);
            if (room == null || room == keep)
            {
                return;
            }
            room.players.Remove(player);
            if (room.players.Count > 0 && room.owner == player.guid)
            {
                room.owner = room.players[0].guid;
            }
        }

        public void Enqueue(Room_TableItem row, PlayerSession player)
        {
            List<PlayerSession> queue;
            if (!mQueues.TryGetValue(row.id, out queue))
            {
                queue = new List<PlayerSession>();
                mQueues.Add(row.id, queue);
                mQueueSince[row.id] = DateTime.Now;
            }
            if (!queue.Contains(player))
            {
                queue.Add(player);
            }
            foreach (PlayerSession p in queue)
            {
                p.client.Send("QuicklyCount", queue.Count);
            }
            if (queue.Count >= row.player_count)
            {
                Match(row.id);
            }
        }

        public bool Dequeue(PlayerSession player)
        {
            foreach (List<PlayerSession> queue in mQueues.Values)
            {
                if (queue.Remove(player))
                {
                    foreach (PlayerSession p in queue)
                    {
                        p.client.Send("QuicklyCount", queue.Count);
                    }
                    return true;
                }
            }
            return false;
        }

        // the queue's players get a quick room of their own
        private void Match(int roomId)
        {
            List<PlayerSession> queue = mQueues[roomId];
            mQueues.Remove(roomId);
            if (queue.Count == 0)
            {
                return;
            }
            Room room = Create(TableBaseMgr.singleton._Room_Table.GetItemByID(roomId), null, true);
            foreach (PlayerSession player in queue)
            {
                Enter(room, player);
            }
        }

        // an empty room is dropped once no round plays on in it
        public void Update()
        {
            foreach (Room room in Rooms())
            {
                if (room.players.Count == 0 && (room.round == null || !room.round.started))
                {
                    mRooms.Remove(room.number);
                }
            }
            double wait = mHost.settings.Int("quick_match_wait");
            foreach (int roomId in new List<int>(mQueues.Keys))
            {
                if ((DateTime.Now - mQueueSince[roomId]).TotalSeconds >= wait)
                {
                    Match(roomId);
                }
            }
        }
    }
}
