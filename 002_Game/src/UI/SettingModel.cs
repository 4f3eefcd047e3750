/*
 * Sends a request to equip a customization item. On reply, it updates the player's local copy and
 * broadcasts a UI event for the changed type.
 */
using Game.Data;
using Game.Messages;
using UnityEngine;

namespace Game.UI
{
    public class SettingModel : CSingleton<SettingModel>
    {

        public void SetCustomizationData(int type, int id, System.Action<object[]> action = null, params object[] objs)
        {
            // Casts the int to GameItemType with no range check.
            SetCustomizationData((GameItemType)type, id, action, objs);
        }

        public void SetCustomizationData(GameItemType type, int id, System.Action<object[]> action = null, params object[] objs)
        {
            IAsyncCall asyncCall = Player.Me.SendR("SetCustomizationData", type, id);
            // Uses assignment, so this is the call's only result handler.
            asyncCall.OnResult = delegate(object obj)
            {
                UseItemResult status = (UseItemResult)obj;
                // Only NotOwned stops early with a tip; every other result counts as equipped.
                // When it stops, the optional action is skipped.
                if (status == UseItemResult.UseItemResult_NotOwned)
                {
                    TipMgr.singleton.ShowItem(ClientString.singleton.GetClientString(60002));
                    return;
                }
                Debug.Log("使用成功:" + obj + "    ID:" + id);
                // The customization fields written here are the ones
                // ConfigurationUIItem.GetIdByType reads. A type outside these five only reaches
                // the action.
                if (type == GameItemType.HeadFrame)
                {
                    Player.Me.data.baseInfo.frame_id = id;
                    UIMgr.singleton.BoradCast("Event_SetHeadFream", id);
                }
                else if (type == GameItemType.JoinEff)
                {
                    Player.Me.data.customizationdata.m_nEnterRoomEffectId = id;
                    UIMgr.singleton.BoradCast("Event_SetJoinEff", id);
                }
                else if (type == GameItemType.Paopao)
                {
                    Player.Me.data.customizationdata.m_nPapawId = id;
                    UIMgr.singleton.BoradCast("Event_SetPaopao", id);
                }
                else if (type == GameItemType.Mic)
                {
                    Player.Me.data.customizationdata.m_nMicrophoneId = id;
                    UIMgr.singleton.BoradCast("Event_SetMic", id);
                }
                else if (type == GameItemType.RoleFrame)
                {
                    Player.Me.data.customizationdata.m_nHomePageId = id;
                    UIMgr.singleton.BoradCast("Event_SetRoleFrame", id);
                }

                // The extra objs are passed to the action unchanged.
                if (action != null)
                {
                    action(objs);
                }
            };
         }

    }
}
