/*
 * Drives one seat's icon in a battle: the owning screen pushes player data and round state through
 * the Set methods, and clicks come back out as events carrying the seat number. Update runs the
 * speaking countdown that SetTalk, PlayerOfflineTalk and AddTalkTime fill, drawing it on whichever
 * of the two timer images is active. The dead flag, set by SetDead and cleared by ResetIcon,
 * blocks target effects, operation prompts and target clicks. One bubble is shared by the ready,
 * draw, police-application and kill notices, so the latest call decides its text.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Data;
using System;
using DG.Tweening;
using Game;
using Game.Platform;

namespace Game.UI
{
    public class BattlePlayerIcon : UIItemWidget
    {
        #region 设置信息

        public RawImage Icon;
        public RawImage Frame;             //边框
        public RawImage PosFrame;           //坐席框
        public Text Pos;                    //位置
        public RawImage Role;               //状态图标
        public Text RoleName;
        public Image Dead;                  //死亡
        public GameObject Talk;             //发言动画
        public Image TalkTime;              //沉默倒计时
        public Image TalkOfflineTime;       //沉默倒计时－掉线
        public Image MicroPhoneImage;       //麦克风
        public GameObject Police;           //警徽
        public GameObject Online;           //离线
        public GameObject RoleRoot;         //角色图标
        public GameObject Owner;            //房主
        public Image Paopao;                //泡泡
        public Text PaopaoText;             //泡泡文本
        public Transform Gift;               //礼物显示
        public RawImage OptIcon;            //操作提示
        public GameObject MyIcon;     //本人头像显示
        public GameObject ChahuaIcon;       //抢话
	    #endregion
        public bool mirroring = false;

        public delegate void OnBtnClick(int pos);
        public event OnBtnClick OnIconClick;
        public delegate void OnOwnerClick(int pos);
        public event OnOwnerClick OnOwnerIconClick;
        public delegate void OnRemovePlayerClick(int pos);
        public event OnRemovePlayerClick OnRemoveIconClick;
        public delegate void OnTipoffPlayerClick(int pos,PlayerInfo info);
        public event OnTipoffPlayerClick OnTipoffPlayerClickIconClick;

        private PlayerInfo info;
        private CustomizationData data;
        /// <summary>
        /// Seat number sent with every click event; it stays -1 until SetPos runs.
        /// </summary>
        private int pos = -1;
        /// <summary>
        /// Remaining and total seconds of the speaking countdown; the bar fill is their ratio, e.g.
        /// 45 of 60 left gives 0.75.
        /// </summary>
        private float talk_time = 0;
        private float talk_max_time = 0;
        private bool dead = false;
        private GameObject mLastGiftPop;
        private GameObject choose_eff;
        private bool house_owner = false;


        private Material mMat;
        /// <summary>
        /// The gray-scale material is loaded on first access and cached; if the load yields
        /// nothing, mMat stays null and the next access tries again.
        /// </summary>
        private Material mat
        {
            get
            {
                if (!mMat)
                {
                    var res = Singleton<_ResourceMgr>.singleton.ResourceLoad("Shader/UIGrayScaleMat");
                    if (res != null)
                        mMat = res.GetResObject() as Material;
                }
                return mMat;
            }
        }
        void Start()
        {

        }

        void Update()
        {
            // Counts only while time remains, so a countdown started with 0 or less never ticks
            // and never divides by a zero total.
            if (talk_time > 0)
            {
                talk_time -= Time.deltaTime;
                // The offline timer is active only after PlayerOfflineTalk, so this picks the bar
                // that the last start call showed.
                if (TalkOfflineTime.gameObject.activeSelf)
                    TalkOfflineTime.fillAmount = talk_time / talk_max_time;
                else
                    TalkTime.fillAmount = talk_time / talk_max_time;
                // When the time runs out only the speaking animation is hidden; the timer images
                // stay as they are.
                if (talk_time <= 0)
                    if (Talk)
                        Talk.SetActive(false);
            }
        }

        public void SetPos(int _pos, PlayerInfo _info, CustomizationData _data)
        {
            pos = _pos;
            info = _info;
            data = _data;
            Pos.text = pos.ToString();
            // An empty seat only gets its number; frame, microphone and bubble art keep whatever
            // they showed before.
            if (info == null)
                return;
            var frame_res = TableMgr.singleton._Avatar_Table.GetItemByID(info.frame_id);
            if (frame_res != null)
                resources.LoadImage(Frame, frame_res.path);
            // data is read without a null check, so callers must pass it whenever info is
            // non-null; microphone and bubble skins apply only when their table row has rare above
            // 0.
            var microphone_res = TableMgr.singleton._Avatar_Table.GetItemByID(data.m_nMicrophoneId);
            if (microphone_res != null && microphone_res.rare > 0)
                resources.LoadImage(MicroPhoneImage, microphone_res.path);
            var paopao_res = TableMgr.singleton._Avatar_Table.GetItemByID(data.m_nPapawId);
            if (paopao_res != null && paopao_res.rare > 0)
                resources.LoadImage(Paopao, paopao_res.path);
        }

        public void SetDead(bool is_dead)
        {
            dead = is_dead;
            Dead.gameObject.SetActive(is_dead);
        }

        public void SetTalk(bool talking, float time)
        {
            if (Talk)
                Talk.SetActive(talking);
            // Stopping with talking false only hides the animation; talk_time keeps counting down
            // in Update.
            if (talking)
            {
                talk_time = time;
                talk_max_time = time;
                // A non-positive time shows an empty bar at once, since Update will not run this
                // countdown.
                if (time <= 0)
                    TalkTime.fillAmount = 0;
                else
                    TalkTime.fillAmount = 1;
                TalkTime.gameObject.SetActive(true);
                TalkOfflineTime.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Extends both remaining and total, so the bar drops proportionally: 45 of 60 left plus 30
        /// becomes 75 of 90, a fill of about 0.83. With no time left it starts the countdown again
        /// without reshowing the animation.
        /// </summary>
        public void AddTalkTime(int time)
        {
            talk_time += time;
            talk_max_time += time;
        }

        public void SetWaitTalk(bool wait)
        {
            ChahuaIcon.SetActive(wait);
        }

        /// <summary>
        /// Same as SetTalk but on the offline bar, which Update then drives instead of TalkTime.
        /// </summary>
        public void PlayerOfflineTalk(bool talking, float time)
        {
            if (Talk)
                Talk.SetActive(talking);
            if (talking)
            {
                talk_time = time;
                talk_max_time = time;
                TalkOfflineTime.fillAmount = 1;
                TalkTime.gameObject.SetActive(false);
                TalkOfflineTime.gameObject.SetActive(true);
            }
        }

        public void SetPolice(bool up)
        {
            Police.SetActive(up);
        }

        private void ShowPaopao(bool is_show)
        {
            // Skips the call when the bubble is missing or already in the requested state.
            if (Paopao == null || Paopao.gameObject.activeSelf == is_show)
                return;
            Paopao.gameObject.SetActive(is_show);
        }
        public void SetApplyPolice(bool up)
        {
            if (up)
                PaopaoText.text = Singleton<ClientString>.singleton.GetClientString(10062);
            ShowPaopao(up);
        }

        public void SetDraw(bool up)
        {
            if (up)
                PaopaoText.text = Singleton<ClientString>.singleton.GetClientString(10061);
            ShowPaopao(up);
        }

        public void SetChoose(bool choose,string eff )
        {
            // A dead seat keeps no target effects.
            if (dead)
                return;
			if(!string.IsNullOrEmpty(eff))
			{
                // An effect with AutoDestroy removes itself, so only effects without it are
                // deleted here before being replaced or cleared.
                if (choose_eff != null && choose_eff.GetComponent<AutoDestroy>() == null)
                    resources.DeleteInstance(choose_eff);
                choose_eff = resources.AddGameInstanceAsSubObject(eff, transform);
			}
			else if (choose_eff != null && choose_eff.GetComponent<AutoDestroy>() == null)
            {
                resources.DeleteInstance(choose_eff);
                choose_eff = null;
            }
			// This head effect is not kept in choose_eff, so nothing in this class deletes it.
			if (choose)
				resources.AddGameInstanceAsSubObject("Effects/Prefabs/head_effects_10", transform);
        }

        public void SetOptIcon(bool show,Skill_TableItem skill_res)
        {
            // A dead seat never shows the prompt, whatever show says.
            if (dead)
            {
                OptIcon.gameObject.SetActive(false);
                return;
            }
            OptIcon.gameObject.SetActive(show);
            // With no skill row the visibility still changes but the image is left untouched; an
            // empty opt_img clears the texture.
            if (skill_res == null)
                return;
            if (!string.IsNullOrEmpty(skill_res.opt_img))
                resources.LoadImage(OptIcon, skill_res.opt_img);
			else
				OptIcon.texture = null;
        }
        public void SetGroup(int group)
        {
            // Only groups 1 and 2 set a name and icon; any other value shows Role with whatever it
            // held before.
            if (group == 1)
            {
                RoleName.text = Singleton<ClientString>.singleton.GetClientString(10064);
                resources.LoadImage(Role, "Image/RoleIcon/haoren", "");
            }
            else if (group == 2)
            {
                RoleName.text = Singleton<ClientString>.singleton.GetClientString(10055);
                resources.LoadImage(Role, "Image/RoleIcon/langren", "");
            }
            Role.gameObject.SetActive(true);
        }
        public void SetRole(int ply_id)
        {
            var role_res = TableMgr.singleton._Player_Table.GetItemByID(ply_id);
            // An unknown role id leaves Role hidden or as it was.
            if (role_res == null)
                return;
            resources.LoadImage(Role, role_res.icon);
            RoleName.text = Singleton<ClientString>.singleton.GetClientString(role_res.simple_name);
            Role.gameObject.SetActive(true);
        }
        public void SetKill(int pos)
        {
            // The parameter shadows the seat field: a positive value is the seat shown in the
            // bubble, and 0 or less hides the bubble.
            if (pos > 0)
            {
                PaopaoText.text = pos.ToString();
                ShowPaopao(true);
            }
            else
            {
                ShowPaopao(false);
            }
        }

        public void SetOnline(bool is_online)
        {
            // Online is the offline marker, so it shows when the player is not online.
            Online.SetActive(!is_online);
        }

        public void SetLeave()
        {
            Online.SetActive(false);
        }

        public void SetReady(bool ready)
        {
            if (ready)
                PaopaoText.text = Singleton<ClientString>.singleton.GetClientString(10060);
            ShowPaopao(ready);
        }

        public void SetOwner(bool owner)
        {
            house_owner = owner;
            Owner.SetActive(owner);
        }

        public void SetMainPlayer()
        {
            MyIcon.SetActive(true);
        }
        public void SetMenu(bool show)
        {
        }

        public void OnClick()
        {
            if (info == null)
                return;
            // Without a pending operation, clicking another player asks the server for their
            // details; clicking one's own icon falls through and is then ignored.
            if (!OptIcon.gameObject.activeSelf && info.guid != Player.Me.guid)
            {
                Player.Me.SendToWorld("GetBattlePlayerInfo", info.guid);
                return;
            }
            if (dead)
                return;
            if (!OptIcon.gameObject.activeSelf)
                return;
            // Raises the target choice once and hides the prompt, so later clicks on this seat act
            // as info requests.
            if (OnIconClick != null)
                OnIconClick(pos);
            OptIcon.gameObject.SetActive(false);
        }

        public void OnRemoveClick()
        {
            if (OnRemoveIconClick != null)
                OnRemoveIconClick(pos);
        }
        public void OnTipoffClick()
        {
            // A player with an empty guid is treated as no player here and in the two handlers
            // below.
            if (info == null || info.guid == Guid.Empty)
                return;
            if (OnTipoffPlayerClickIconClick != null)
                OnTipoffPlayerClickIconClick(pos,info);

        }

        public void OnAddFriendClick()
        {
            if (info == null || info.guid == Guid.Empty)
                return;
            // No request is sent when the player is already a friend or already in friend_Apply;
            // otherwise a request goes out and a tip naming the player appears.
            if (Player.Me.friendDic.ContainsKey(info.guid) || Player.Me.friend_Apply.ContainsKey(info.guid))
                return;
            Player.Me.SendToWorldFriend("ApplyFriend", Player.Me.guid, info.guid);
            Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(50081, info.name));
        }

        public void OnPlayerInfoClick()
        {
            if (info == null || info.guid == Guid.Empty)
                return;
            Player.Me.SendToWorld("GetChatPlayerInfo", info.guid);
        }

        public void ShowGift(GameItemType type, int gift_id)
		{
			// Unity's overloaded null check also treats a destroyed popup as missing, so a new one
			// is created in that case.
			if (mLastGiftPop != null)
			{
                var lastPop = mLastGiftPop.GetComponent<GiftPopUI>();
                // The same gift_id as the last popup only raises its count; any other id spawns a
                // new popup, and the old one is no longer tracked.
                if (lastPop != null && lastPop.GetGiftId() == gift_id)
				{
                    lastPop.AddGiftNum();
					return;
				}
			}
            mLastGiftPop = resources.AddGameInstanceAsSubObject("UI/liwumengyan/GiftPopUI", Gift);
			if (mLastGiftPop == null)
				return;
            var pop = mLastGiftPop.GetComponent<GiftPopUI>();
            if (pop == null)
				return;
			if (type == GameItemType.Gift)
			{
				pop.SetGiftData(info, gift_id);
			}
			else if (type == GameItemType.MengYan)
			{
				pop.SetMengYanData(info, gift_id);
			}
			else if (type == GameItemType.Face)
			{
				Debug.Log("发送表情");
			}
		}


        public void ResetIcon(bool empty)
        {
            // With empty true the seat's player, art and bubble are cleared; with false the player
            // stays and only the per-round marks below are reset.
            if (empty)
            {
                resources.LoadImage(Icon, "Image/HeadIcon/empty", "");
                resources.LoadImage(Frame, "Image/HeadIcon/touxiangkuang01", "");
                Online.SetActive(false);
                ShowPaopao(false);
                info = null;
            }
            // SetDead also sets dead; the talk countdown values are not reset here.
            dead = false;
            SetDead(false);
            Owner.SetActive(false);
            Role.gameObject.SetActive(false);
            if (Talk)
                Talk.SetActive(false);
            Police.SetActive(false);
            ChahuaIcon.SetActive(false);
        }
    }
}
