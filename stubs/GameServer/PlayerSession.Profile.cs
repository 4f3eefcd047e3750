// A stand-in for the game's game server, not the real one: the player's profile, head and frame, customization, area, punishment, announcements and anchors.
// Customization items are bought with red diamonds at the avatar table's price. A player whose name the
// punish_names setting lists starts punished for punish_seconds; the anchors are the players the
// anchor_names setting names, and the supports given to them are kept while the server runs.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
        // the anchors this player supports
        private List<Guid> mSupported = new List<Guid>();
        private int mSupportCount;

        // a new player's clears of a punishment, and the punishment of one the settings list
        public void InitProfile()
        {
            data.remain_Clear_Punish_Time = TableBaseMgr.singleton.values.remain_Clear_Punish_Time;
            if (Array.IndexOf(mHost.settings["punish_names"].Split(','), data.baseInfo.name) >= 0)
            {
                Punish(mHost.settings.Int("punish_seconds"));
            }
        }

        // the punishment ends seconds from now (the time the client counts down to); a player online is told at once
        public void Punish(int seconds)
        {
            data.nTipoffTime = TimeMgr.singleton.second + seconds;
            if (client != null)
            {
                client.Send("SynchronizePunishState", data.nTipoffTime);
                client.Send("ReceivePunish", seconds);
            }
        }

        public void SetFrame(int frame)
        {
            data.baseInfo.frame_id = frame;
        }

        public void SetIcon(int icon, string customIcon)
        {
            data.baseInfo.icon_id = icon;
            data.baseInfo.customIcon = customIcon ?? string.Empty;
        }

        public List<Announcement> GetAnnouncement()
        {
            var list = new List<Announcement>();
            if (mHost.settings["announcement_title"].Length > 0)
            {
                list.Add(new Announcement
                {
                    guid = "1",
                    title = mHost.settings["announcement_title"],
                    content = mHost.settings["announcement_text"],
                    anType = AnnouncementType.General,
                    startTime = DateTime.Today,
                    endTime = DateTime.Today.AddDays(1),
                });
            }
            return list;
        }

        public ChatPlayerInfo GetPlayerInfo()
        {
            return ChatInfo();
        }

        // the area is the player's place in the address table, which his profile shows
        public void SetArea(int id)
        {
            SetCustomizationAddress(id.ToString());
        }

        public void ChangePlayerName(string name)
        {
            bool ok = mHost.CheckName(name, this) == eCreatePlayerResult.Success;
            if (ok)
            {
                data.baseInfo.name = name;
            }
            client.Send("PlayerNameChange", ok, data.baseInfo.name);
        }

        public void ChangeGameMode(int type)
        {
            data.baseInfo.game_mode = type;
        }

        public void SetCustomizationSex(int nSex)
        {
            data.customizationdata.m_nSex = nSex;
            client.Send("SynchronizeCustomDataSex", nSex);
        }

        public void SetCustomizationAge(int nAge)
        {
            data.customizationdata.m_nAge = nAge;
            client.Send("SynchronizeCustomDataAge", nAge);
        }

        public UseItemResult SetCustomizationAddress(string sAddress)
        {
            data.baseInfo.m_sAddress = sAddress;
            client.Send("SynchronizeCustomDataAddress", sAddress);
            return UseItemResult.UseItemResult_Success;
        }

        public UseItemResult SetCustomizationData(GameItemType type, int nId)
        {
            // only what the player owns, and the VIP frame while he is a VIP; 0 takes the item off
            bool vipFrame = type == GameItemType.HeadFrame && nId == TableBaseMgr.singleton.values.vip_frame && TimeMgr.singleton.second <= data.baseInfo.vip_ent_time;
            if (nId != 0 && !vipFrame && !Items(type).ContainsKey(nId))
            {
                return UseItemResult.UseItemResult_NotOwned;
            }
            switch (type)
            {
                case GameItemType.JoinEff:
                    data.customizationdata.m_nEnterRoomEffectId = nId;
                    break;
                case GameItemType.Paopao:
                    data.customizationdata.m_nPapawId = nId;
                    break;
                case GameItemType.RoleFrame:
                    data.customizationdata.m_nHomePageId = nId;
                    break;
                case GameItemType.Mic:
                    data.customizationdata.m_nMicrophoneId = nId;
                    break;
                case GameItemType.HeadFrame:
                    data.baseInfo.frame_id = nId;
                    break;
            }
            client.Send("SynchronizeCustomData", type, nId);
            return UseItemResult.UseItemResult_Success;
        }

        public UseItemResult SetCustomizationmDeclaration(string sDeclaration)
        {
            data.customizationdata.m_sDeclaration = sDeclaration;
            client.Send("SynchronizeCustomDataDeclaration", sDeclaration);
            return UseItemResult.UseItemResult_Success;
        }

        public void AddDetectFaceTime(int time)
        {
        }

        public void OpenCustomUI()
        {
        }

        public List<Guid> GetPlayerDrabeViaInfo()
        {
            return mSupported;
        }

        // one support per player, for an anchor other than himself
        public int SupportAnchor(Guid id)
        {
            PlayerSession anchor = mHost.FindPlayer(id);
            if (anchor == null || anchor == this || mSupported.Count > 0 || !anchor.IsAnchor())
            {
                return -1;
            }
            mSupported.Add(id);
            anchor.mSupportCount++;
            return 0;
        }

        private bool IsAnchor()
        {
            return Array.IndexOf(mHost.settings["anchor_names"].Split(','), data.baseInfo.name) >= 0;
        }

        public Dictionary<int, int> GetPlayerCustomData(GameItemType type)
        {
            return Items(type);
        }

        // an avatar row with a price of -1 is not sold (an achievement gives it)
        public int BuyCustomizationItem(int item_id)
        {
            Avatar_TableItem item = TableBaseMgr.singleton._Avatar_Table.GetItemByID(item_id);
            if (item == null || item.price < 0)
            {
                return (int)ByItemRetResult.RetResult_NotHaveItem;
            }
            Dictionary<int, int> owned = Items((GameItemType)item.type);
            if (owned.ContainsKey(item_id))
            {
                return (int)ByItemRetResult.RetResult_AlreadyHave;
            }
            if (data.red_money < item.price)
            {
                return (int)ByItemRetResult.RetResult_MoneyNotEnough;
            }
            data.red_money -= item.price;
            owned[item_id] = 1;
            client.Send("UpdatePlayerRedMoney", data.red_money);
            return (int)ByItemRetResult.RetResult_Success;
        }

        public void ClearPunishTime()
        {
            data.nTipoffTime = 0;
            client.Send("SynchronizePunishState", data.nTipoffTime);
        }

        // spends one of the player's clears: the clears left, or -1 when none is left
        public int CostClearPunishTime()
        {
            if (data.remain_Clear_Punish_Time <= 0)
            {
                return -1;
            }
            data.remain_Clear_Punish_Time--;
            data.nTipoffTime = 0;
            return data.remain_Clear_Punish_Time;
        }

        // the seconds of punishment left
        public int CheckPunishtime()
        {
            return Math.Max(0, data.nTipoffTime - TimeMgr.singleton.second);
        }

        public void GetChatPlayerInfo(Guid plyid)
        {
            PlayerSession other = mHost.FindPlayer(plyid);
            if (other != null)
            {
                client.Send("SendChatPlayerInfo", other.ChatInfo());
            }
        }

        public List<AnchorInfo> GetAnchorInfoList()
        {
            var list = new List<AnchorInfo>();
            foreach (PlayerSession player in mHost.Players())
            {
                if (player.IsAnchor())
                {
                    list.Add(player.AnchorInfo(list.Count));
                }
            }
            return list;
        }

        // an anchor in a room that has not begun can be joined (EumValue.AnchorState Idle 0, Playing 1, Punishing 2)
        private AnchorInfo AnchorInfo(int pos)
        {
            PlayerInfo info = data.baseInfo;
            Room room = mHost.rooms.RoomOf(this);
            int state = CheckPunishtime() > 0 ? 2 : room != null && room.round != null && room.round.started ? 1 : 0;
            return new AnchorInfo
            {
                id = pos + 1,
                valid = true,
                playerID = info.guid,
                anchorID = info.user_id.ToString(),
                anchorIcon = info.customIcon,
                anchorName = info.name,
                drabeviaAccount = info.drabeviaid,
                supportCount = mSupportCount,
                state = state,
                roomID = room != null ? room.number : 0,
                roomKey = room != null && room.password.Length > 0 ? int.Parse(room.password) : 0,
                gameName = info.name,
                pos = pos,
                Sign = data.customizationdata.m_sDeclaration,
            };
        }

        public bool DateIsValid()
        {
            return true;
        }

        public string GetActivityDesc()
        {
            return mHost.settings["activity_desc"];
        }

        public void GetPlayerCustomizationInfo(Guid plyid)
        {
        }
    }
}
