// A stand-in for the game's battle server, not the real one: one room's battle scene and its round.
// This part seats the room's players and the bots that fill the room's size, lets players into the
// scene and out of it, and answers the waiting room (ready, the world match, removing a player);
// BattleRound.Stages.cs plays the round itself.
using System;
using System.Collections.Generic;
using Game;
using Game.Battles.Datas;
using Game.Data;

namespace GameServer
{
    public partial class BattleRound
    {
        private GameHost mHost;
        private Room mRoom;
        private List<BattleSeat> mSeats = new List<BattleSeat>();
        private int mNextId = 1;
        private bool mWorldMatch;
        // the scene's video room, which the first player in the scene was asked to create
        private string mVideoRoom = string.Empty;
        private bool mVideoAsked;
        private List<KeyValuePair<DateTime, BattleSeat>> mCreates = new List<KeyValuePair<DateTime, BattleSeat>>();

        public Guid sceneGuid = Guid.NewGuid();

        public BattleRound(GameHost host, Room room)
        {
            mHost = host;
            mRoom = room;
            int seed = host.settings.Int("battle_seed");
            mRandom = seed != 0 ? new Random(seed) : new Random();
            mScale = host.settings.Int("battle_time_percent") / 100f;
        }

        // the game proper has begun: nobody joins until the room waits again
        public bool started { get { return mStage != LangRenSha_Stage.Stage_Begin_Ready; } }

        // what EnterSceneStart carries
        public SceneAsyncData SceneData()
        {
            int password;
            int.TryParse(mRoom.password, out password);
            return new SceneAsyncData
            {
                guid = sceneGuid,
                room_id = mRoom.roomId,
                number = mRoom.number,
                password = password,
                is_create = !mRoom.quick,
                world_match = mWorldMatch,
                BattleStart = started,
                stage = (int)mStage,
                day = mDay,
                police = mPolice,
                OwnerPos = OwnerPos(),
                video_room_id = mVideoRoom,
            };
        }

        // what EnterSceneEnd carries: every seat, the players and the bots, with their roles (the client
        // shows only its own and, to a wolf, the wolves'; its results and the seer's checks read the others')
        public ScenePlayersData PlayersData(PlayerSession viewer)
        {
            Seat();
            ScenePlayersData players = new ScenePlayersData();
            foreach (BattleSeat seat in mSeats)
            {
                players.PlayerDatas.Add(seat.data);
            }
            return players;
        }

        // the player's client has entered the scene on this battle connection
        public void Enter(BattleConn conn, PlayerSession player)
        {
            Seat();
            BattleSeat seat = SeatOf(player);
            if (seat == null)
            {
                return;
            }
            if (seat.conn != null && seat.conn != conn)
            {
                seat.conn.Next = null;
            }
            seat.conn = conn;
            seat.Open(conn.server.send_pool);
            conn.Next = seat.queue;
            seat.data.state = PlayerBattleState.Game_State;
            Others(seat, "PlayerOnLine", seat.pos, true);
            if (!mVideoAsked)
            {
                mVideoAsked = true;
                seat.Player("CreateVideoRoom");
            }
        }

        // the video room a client created: everyone in the scene joins it
        public void VideoRoom(BattleSeat seat, string roomid)
        {
            mVideoRoom = roomid ?? string.Empty;
            Players("JoinVideoRoom", mVideoRoom);
        }

        // a client joined the video room under sn: the others pull its stream by it
        public void VideoJoined(BattleSeat seat, string sn)
        {
            seat.data.video_sn = sn;
            Others(seat, "SetJoinVideoSn", seat.pos, sn);
        }

        // the same client again after a lost link: its seat's queue sends again what the client
        // has not had, from nextReciveID on; false when the round cannot resume it
        public bool Resume(BattleConn conn, PlayerSession player, uint nextReciveID)
        {
            BattleSeat seat = SeatOf(player);
            if (seat == null || seat.queue == null || !seat.queue.messageQueue.ReSendAll(nextReciveID))
            {
                return false;
            }
            seat.conn = conn;
            conn.Next = seat.queue;
            seat.data.state = PlayerBattleState.Game_State;
            Others(seat, "PlayerOnLine", seat.pos, true);
            return true;
        }

        // the battle connection closed
        public void Leave(BattleConn conn)
        {
            conn.Next = null;
            foreach (BattleSeat seat in mSeats)
            {
                if (seat.conn == conn)
                {
                    seat.conn = null;
                    seat.data.state = PlayerBattleState.Offline_State;
                    Others(seat, "PlayerOnLine", seat.pos, false);
                }
            }
        }

        // the room's players in seats, bots in the rest; while the room waits a newcomer takes a
        // bot's seat and a player gone from the room leaves a bot behind
        private void Seat()
        {
            while (mSeats.Count < mRoom.size)
            {
                mSeats.Add(Bot(mSeats.Count + 1));
            }
            if (started)
            {
                return;
            }
            foreach (BattleSeat seat in mSeats.ToArray())
            {
                if (seat.player != null && !mRoom.players.Contains(seat.player))
                {
                    Replace(seat, Bot(seat.pos));
                }
            }
            foreach (PlayerSession player in mRoom.players)
            {
                if (SeatOf(player) == null)
                {
                    BattleSeat seat = mSeats.Find(s => s.player == null);
                    if (seat == null)
                    {
                        break;
                    }
                    Replace(seat, new BattleSeat(this, Data(player, seat.pos), player));
                }
            }
        }

        // a new occupant for a seat; the others see the old one go and, a moment later, the new one come
        // (a client drops a destroyed character on a later frame, and would drop the newcomer's seat with it)
        private void Replace(BattleSeat old, BattleSeat seat)
        {
            mSeats[old.pos - 1] = seat;
            foreach (BattleSeat other in mSeats)
            {
                if (other != seat)
                {
                    other.Scene("DestroyCharacter", old.data.id);
                }
            }
            mCreates.Add(new KeyValuePair<DateTime, BattleSeat>(DateTime.UtcNow.AddSeconds(0.3), seat));
        }

        // the newcomers' CreateObject, once their moment has passed, for those still seated
        private void CreateLater()
        {
            foreach (KeyValuePair<DateTime, BattleSeat> create in mCreates.FindAll(c => c.Key <= DateTime.UtcNow))
            {
                mCreates.Remove(create);
                if (mSeats.Contains(create.Value))
                {
                    Others(create.Value, "CreateObject", create.Value.data);
                }
            }
        }

        private BattleSeat Bot(int pos)
        {
            PlayerInfo info = new PlayerInfo
            {
                account = string.Empty,
                guid = Guid.NewGuid(),
                name = "Bot " + pos,
                customIcon = string.Empty,
                icon_id = 1,
                level = 1,
                token = string.Empty,
                drabeviaid = string.Empty,
                game_mode = (int)GameModeType.GameMode_Audio,
                m_sAddress = string.Empty,
            };
            PlayerBattleAsyncData data = Data(info, new CustomizationData { m_sDeclaration = string.Empty }, pos);
            data.is_ready = true;
            return new BattleSeat(this, data, null);
        }

        private PlayerBattleAsyncData Data(PlayerSession player, int pos)
        {
            PlayerBattleAsyncData data = Data(player.data.baseInfo, player.data.customizationdata, pos);
            data.enterRoomTime = (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
            data.state = PlayerBattleState.Offline_State;
            return data;
        }

        private PlayerBattleAsyncData Data(PlayerInfo info, CustomizationData custom, int pos)
        {
            return new PlayerBattleAsyncData
            {
                id = mNextId++,
                info = info,
                pos = pos,
                video_sn = string.Empty,
                video_uid = info.guid.ToString("N"),
                video_usign = string.Empty,
                state = PlayerBattleState.Game_State,
                customdata = custom,
            };
        }

        private BattleSeat SeatOf(PlayerSession player)
        {
            return player == null ? null : mSeats.Find(s => s.player == player);
        }

        private BattleSeat SeatAt(int pos)
        {
            return pos >= 1 && pos <= mSeats.Count ? mSeats[pos - 1] : null;
        }

        private int OwnerPos()
        {
            BattleSeat seat = mSeats.Find(s => s.player != null && s.player.guid == mRoom.owner);
            return seat != null ? seat.pos : -1;
        }

        private void All(string funName, params object[] args)
        {
            foreach (BattleSeat seat in mSeats)
            {
                seat.Scene(funName, args);
            }
        }

        // to every seat's player (IClientBattlePlayer)
        private void Players(string funName, params object[] args)
        {
            foreach (BattleSeat seat in mSeats)
            {
                seat.Player(funName, args);
            }
        }

        private void Others(BattleSeat self, string funName, params object[] args)
        {
            foreach (BattleSeat seat in mSeats)
            {
                if (seat != self)
                {
                    seat.Scene(funName, args);
                }
            }
        }

        #region the waiting room
        public void BattleReady(BattleSeat seat, bool ready)
        {
            if (started || !mSeats.Contains(seat))
            {
                return;
            }
            seat.data.is_ready = ready;
            All("PlayerBattleReady", seat.pos, ready);
        }

        // the owner of a room made by hand opens it to the world match or closes it again
        public void StartMatch(BattleSeat seat, bool start)
        {
            if (started || seat.pos != OwnerPos())
            {
                return;
            }
            mWorldMatch = start;
            All("StartWorldMatch", start);
        }

        public void RemovePlayer(BattleSeat seat, int pos)
        {
            BattleSeat target = SeatAt(pos);
            if (started || seat.pos != OwnerPos() || target == null || target == seat || target.player == null)
            {
                return;
            }
            All("PlayerRemove", pos);
            Out(target);
        }

        public bool ExitBattle(BattleSeat seat)
        {
            if (!mSeats.Contains(seat) || seat.player == null)
            {
                return true;
            }
            if (started)
            {
                // the seat plays on by the bots' rule; the player has the record at the end
                mLeft[seat.player] = seat.pos;
                seat.data.state = PlayerBattleState.Leave_State;
                Others(seat, "PlayerExitBattle", seat.pos);
            }
            Out(seat);
            return true;
        }

        // the seat's player is out: while the room waits its seat goes to a bot at once; once the
        // round has begun the seat plays on by the bots' rule and the player stays in the room until
        // the round's end. Its client keeps the old seat's queue until it goes.
        private void Out(BattleSeat seat)
        {
            if (started)
            {
                BattleSeat next = new BattleSeat(this, seat.data, null);
                mSeats[seat.pos - 1] = next;
                int i = mActors.IndexOf(seat);
                if (i >= 0)
                {
                    mActors[i] = next;
                }
                return;
            }
            int owner = OwnerPos();
            mHost.rooms.Leave(seat.player);
            Replace(seat, Bot(seat.pos));
            if (owner == seat.pos && OwnerPos() > 0)
            {
                All("OwnerPlayer", OwnerPos());
            }
        }
        #endregion
    }
}
