// A stand-in for the game's game server, not the real one: the player's profile, head and frame, customization, area, punishment, announcements and anchors.
using System;
using System.Collections.Generic;
using Game;
using Game.Data;

namespace GameServer
{
    public partial class PlayerSession
    {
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

        public void SetArea(int id)
        {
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
            return new List<Guid>();
        }

        public int SupportAnchor(Guid id)
        {
            return 0;
        }

        public Dictionary<int, int> GetPlayerCustomData(GameItemType type)
        {
            return Items(type);
        }

        public int BuyCustomizationItem(int item_id)
        {
            return (int)ByItemRetResult.RetResult_MoneyNotEnough;
        }

        public void ClearPunishTime()
        {
        }

        public int CostClearPunishTime()
        {
            return -1;
        }

        public int CheckPunishtime()
        {
            return 0;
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
            return new List<AnchorInfo>();
        }

        public bool DateIsValid()
        {
            return true;
        }

        public string GetActivityDesc()
        {
            return string.Empty;
        }

        public void GetPlayerCustomizationInfo(Guid plyid)
        {
        }
    }
}
