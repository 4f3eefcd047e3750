/*
 * Fills one anchor list row from an AnchorInfo and handles its buttons. init sets the texts,
 * starts the network icon load and picks the state label. support shows message 44 when
 * AnchorUI.checkIsAnchor is true; otherwise it asks for confirmation with message 43 and only on
 * OK sends SupportAnchor and refreshes AnchorUI's list. OnFinishBinding hides the binding area and
 * shows the enter-game button, and enterGame joins the anchor's room unless the player is
 * punished. OnFinishBinding and enterGame read _anchorInfo, so init must run before them,
 * including before Start calls OnFinishBinding when AnchorUI already has support.
 */
using Game;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace Game
{
	public class AnchorItemUI : View
	{
		public RawImage image;
		public Text anchor_name;
		public Text anchor_id;
		public Text anchor_count;
		public Text support_text;
		public Text enter_game_text;
		public Button enter_game;

		public GameObject binding;
		public GameObject anchor_state;
		public const int anchor_width = 256;
		public const int anchor_height = 256;
		public const string url_root = "http://files.example/upload/anchor/";
		private System.Guid anchorPlayerID;
		private AnchorInfo _anchorInfo;

		public void init(AnchorInfo info)
		{
			support_text.text = Singleton<ClientString>.singleton.GetClientString(32006);
			enter_game_text.text = Singleton<ClientString>.singleton.GetClientString(32007);

			_anchorInfo = info;
			// The icon is fetched by name under url_root at anchor_width by anchor_height into the
			// RawImage.
			Resource360StoreHelper.GetTextureNet(image, info.anchorIcon, AnchorItemUI.url_root, anchor_width, anchor_height,null);
			anchor_name.text = info.anchorName;
			anchor_name.text = info.anchorName;
			anchor_id.text = Singleton<ClientString>.singleton.GetClientString(32000) + info.anchorID;
			anchor_count.text = Singleton<ClientString>.singleton.GetClientString(32001) + info.gameName;
			// The player ID is kept separately because support and ShowAnchorInfo send it after
			// init.
			anchorPlayerID = info.playerID;


			// Only Idle enables the label's Animator; a state outside these four leaves the label
			// text unchanged.
			if (info.state == (int)EumValue.AnchorState.Idle)
			{
				anchor_state.GetComponent<Text>().text = Singleton<ClientString>.singleton.GetClientString(32002);
				anchor_state.GetComponent<Animator>().enabled = true;
			}
			else if (info.state == (int)EumValue.AnchorState.Playing)
			{
				anchor_state.GetComponent<Text>().text = Singleton<ClientString>.singleton.GetClientString(32003);
			}
			else if (info.state == (int)EumValue.AnchorState.Punishing)
			{
				anchor_state.GetComponent<Text>().text = Singleton<ClientString>.singleton.GetClientString(32004);
			}
			else if (info.state == (int)EumValue.AnchorState.Punished)
			{
				anchor_state.GetComponent<Text>().text = Singleton<ClientString>.singleton.GetClientString(32005);
			}
		}

		public void CheckIsAnchor()
		{
		}

		public void support()
		{
			bool bCheck = Singleton<UIMgr>.singleton.FindView<AnchorUI>().checkIsAnchor();
			if (bCheck)
			{
				MessgeBoxRequest Request = new MessgeBoxRequest(44, true);
				Singleton<MessageBoxMgr>.singleton.Open(Request);
			}
			else
			{
				MessgeBoxRequest Request = new MessgeBoxRequest(43, true);
				Request.MessageBoxEvent += delegate(MessgeBoxRequest.eEvent _event)
				{
					if (_event == MessgeBoxRequest.eEvent.eEventOK)
					{
						Player.Me.Send("SupportAnchor", new object[] {anchorPlayerID});
						Singleton<UIMgr>.singleton.FindView<AnchorUI>().ChangeItemList();
					}
				};
				Singleton<MessageBoxMgr>.singleton.Open(Request);
			}
		} 

		public void OnFinishBinding()
		{
			binding.SetActive(false);
			enter_game.gameObject.SetActive(true);
			// Anchors not in the Idle state get a visible but disabled enter button.
			if (_anchorInfo.state != (int)EumValue.AnchorState.Idle)
			{
				enter_game.interactable = false;
			}	
		}

		public void enterGame()
		{
			bool isForbid = Player.Me.isInPunish();
			if (isForbid == true)
			{
				// A punished player gets the countdown view instead of a room join.
				Singleton<UIMgr>.singleton.Open("TipoffTipsUI");	//您被全局禁言，暂不能开始游戏
			}
			else
			{
				Player.Me.SendR("JoinRoom", _anchorInfo.roomID, _anchorInfo.roomKey.ToString());
			}
		}

		public void ShowAnchorInfo()
		{
			Player.Me.SendToWorld("GetChatPlayerInfo", anchorPlayerID);
		}

		// Use this for initialization
		void Start()
		{
			if (Singleton<UIMgr>.singleton.FindView<AnchorUI>().HaveSupport)
			{
				OnFinishBinding();
			}
		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
