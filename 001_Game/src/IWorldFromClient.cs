/*
 * Remoting contract tagged WorldFromClient (29) for client requests to the world server: player
 * info lookups, the anchor list, date validity, activity text, recharge purchases and a share URL.
 */
namespace Game
{
    [RemotingGuidAttribute(eRemotingObjectType.WorldFromClient)]
    public interface IWorldFromClient
    {
        /// <summary>
        /// The plyid lookups return void, unlike GetAnchorInfoList, DateIsValid, GetActivityDesc
        /// and GetWeChatShareUrl, which return values directly.
        /// </summary>
        [Game.Messages.MsgMethod((ushort)0)]
        void GetChatPlayerInfo(System.Guid plyid);
        [Game.Messages.MsgMethod((ushort)1)]
        System.Collections.Generic.List<AnchorInfo> GetAnchorInfoList();
        [Game.Messages.MsgMethod((ushort)2)]
        bool DateIsValid();
        [Game.Messages.MsgMethod((ushort)3)]
        string GetActivityDesc();
        [Game.Messages.MsgMethod((ushort)4)]
        void GetPlayerCustomizationInfo(System.Guid plyid);
        [Game.Messages.MsgMethod((ushort)5)]
        void BuyRecharge(System.Guid sendGuid, int platid, string orderRecepit, int productid, System.Guid guid);
        [Game.Messages.MsgMethod((ushort)6)]
        void GetBattlePlayerInfo(System.Guid plyid);
        [Game.Messages.MsgMethod((ushort)7)]
        string GetWeChatShareUrl();
    }
}
