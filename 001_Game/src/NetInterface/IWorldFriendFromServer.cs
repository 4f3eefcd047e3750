/*
 * Remoting contract tagged WorldFriendFromServer (34) for friend features: a generic CallMethod
 * passing a SysBuffer for a player, start-up with a server id, and calls to list, add, remove,
 * refresh, search by id or name, apply, agree, ignore and invite. Method ids skip values and are
 * not in declaration order: 0 to 3, then 118 to 131, with FindFriendByName at 129 declared before
 * ApplyFriend at 122.
 */
using System;
using Game.Messages;
using Game.Data;

namespace Game.NetInterface
{
    /// <summary>
    /// InviteFriend and InviteFriendAll take no player guid, unlike the other friend calls.
    /// </summary>
    [RemotingGuidAttribute(eRemotingObjectType.WorldFriendFromServer)]
    public interface IWorldFriendFromServer
    {
        /* 调用任意方法 */
        [MsgMethod((ushort)0)]
        SysBuffer CallMethod(Guid player_guid, SysBuffer buffer);
        /* 启动时传入参数 */
        [MsgMethod((ushort)1)]
        void Start(int server_id);
        /* 获取好友列表 */
        [MsgMethod((ushort)2)]
        void GetFriendsToClient(Guid guid);
        /* 添加好友 */
        [MsgMethod((ushort)3)]
        void AddPlayerToFriend(Guid guid);
        /* 删除好友 */
        [MsgMethod((ushort)118)]
        void RemoveFriend(Guid guid, Guid friend_guid);
        /* 刷新好友 */
        [MsgMethod((ushort)120)]
        void RefreshFriend(Guid guid);
        /* 查找好友 */
        [MsgMethod((ushort)121)]
        void FindFriendByUserId(Guid guid, int usurid);
        /* 根据昵称查找好友 */
        [MsgMethod((ushort)129)]
        void FindFriendByName(Guid guid, String name);
        /* 申请好友 */
        [MsgMethod((ushort)122)]
        void ApplyFriend(Guid guid, Guid friend_guid);
        /* 同意好友 */
        [MsgMethod((ushort)123)]
        void FriendAgree(Guid guid, Guid friendGuid);
        /* 拒绝好友 */
        [MsgMethod((ushort)124)]
        void FriendIgnore(Guid guid, Guid friendGuid);
        /* 邀请好友 */
        [MsgMethod((ushort)127)]
        Boolean InviteFriend(Guid friendGuid);
        /* 邀请全部 */
        [MsgMethod((ushort)128)]
        void InviteFriendAll();
        /* 邀请 */
        [MsgMethod((ushort)131)]
        void FriendInvite(Guid guid, Guid friendGuid, int msgId, int roomId, String roomPw);
    }
}
