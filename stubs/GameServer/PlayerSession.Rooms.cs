// A stand-in for the game's game server, not the real one: the player's rooms: quick match, creating and joining a room, invitations.
using System;
using Game;

namespace GameServer
{
    public partial class PlayerSession : IWorldPlayerFromClient
    {
        public void QuickJoinRoom(int roomid)
        {
            Room_TableItem row;
            if (mHost.rooms.Check(roomid, this, out row) != EnterRoomResult.Succeed)
            {
                client.Send("QuicklySearchNotFind");
                return;
            }
            mHost.rooms.Leave(this);
            mHost.rooms.Enqueue(row, this);
        }

        public void CreateRoom(int roomid)
        {
            Room_TableItem row;
            EnterRoomResult result = mHost.rooms.Check(roomid, this, out row);
            if (result != EnterRoomResult.Succeed)
            {
                client.Send("JoinRoomError", result);
                return;
            }
            mHost.rooms.Enter(mHost.rooms.Create(row, this, false), this);
        }

        public void JoinRoom(int roomid, string code)
        {
            EnterRoomResult result = mHost.rooms.Join(mHost.rooms.Find(roomid), this, code);
            if (result != EnterRoomResult.Succeed)
            {
                client.Send("JoinRoomError", result);
            }
        }

        // leaving the quick-match queue starts the quick-match cooldown
        public void ExitQuicklyBattle()
        {
            if (mHost.rooms.Dequeue(this))
            {
                client.Send("QuicklyToCDTime");
            }
        }

        // SendToWorldFriend("FriendInvite", ...): the invited player, if there is one, is asked into the room
        public void FriendInvite(Guid from, Guid to, int msgId, int roomid, string password)
        {
            PlayerSession friend = mHost.FindPlayer(to);
            if (friend != null && friend.client != null)
            {
                friend.client.Send("ReceiveApplyFriendEnterRoom", from, data.baseInfo, msgId, roomid, password);
            }
        }

        // the team screens' calls (IPlayer, and IWorldPlayerFromClient through SendToWorld): this server forms no
        // teams (nothing in the client opens those screens), so there is none to ready, start or leave
        public void TeamStart()
        {
        }

        public void TeamExit()
        {
        }

        public void TeamReady(Guid guid, bool ready)
        {
        }

        public void TeamStart(Guid guid)
        {
        }

        public void TeamExit(Guid guid)
        {
        }

        public void FormTeamRemovePlayer(int team_id, Guid guid)
        {
        }
    }
}
