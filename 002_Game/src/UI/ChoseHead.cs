/*
 * Lets the player pick a portrait or a portrait frame from the game tables, or upload a custom
 * picture, and sends the choice to the server. A tab click goes through OnBtnListClick, which
 * empties the grid and fills it with one clickable item per table row. Each item click stores the
 * row id in icon_id and enables OK. OnOK then sends SetIcon or SetFrame for the current tab, and
 * the result handler copies the choice into the local player's base info, broadcasts a change
 * event and closes the view. An "ImageScreenShot" event with bytes takes its own path: the picture
 * is stored first, then SetIcon is sent with id -1 and the stored path.
 */
namespace Game.UI
{
    using Game;
    using Game.Messages;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class ChoseHead : View
    {
        /// <summary>
        /// Loading overlay shown while uploaded bytes are being stored. It is closed when the store
        /// callback runs or when the view is destroyed.
        /// </summary>
        private LoadHandel load_hand;
        /// <summary>
        /// Tab buttons, indexed by the same integer OnBtnListClick receives; only the button at
        /// that index is shown selected.
        /// </summary>
        public List<SelectImage> big_btn_list = new List<SelectImage>();
        /// <summary>
        /// Portrait currently highlighted in the portrait tab, kept so the next click can clear its
        /// ready marker first.
        /// </summary>
        private PlayerIcon cur_icon;
        /// <summary>
        /// Frame currently highlighted in the frame tab, kept so the next click can clear its
        /// choose marker first.
        /// </summary>
        private HeadFrame cur_frame;
        /// <summary>
        /// Id of the row last clicked in either tab. It is -1 until a click, and OnOK sends nothing
        /// while it is negative.
        /// </summary>
        private int icon_id = -1;
        /// <summary>
        /// Tab now showing; OnOK reads it to decide between SetIcon and SetFrame.
        /// </summary>
        private ChooseIconType choose_type;
        public Transform iconRoot;
        public Button okButton;
        public GameObject uploadButton;

        protected override void CreateImp(object val)
        {
            base.CreateImp(val);
            // The view opens on tab index 1. The ChooseIconType value for 1 decides which list
            // that is.
            this.OnBtnListClick(1);
        }

        protected override void DestroyImp()
        {
            // Closes an overlay left by an upload still in progress, so it does not outlive the
            // view.
            base.DestroyImp();
            if (this.load_hand != null)
            {
                this.load_hand.Close();
                this.load_hand = null;
            }
        }

        private void ClearContent()
        {
            // Every UIItemWidget under iconRoot is removed through the resource manager, so the
            // previous tab's items are gone before the next list is built.
            UIItemWidget[] widgets = this.iconRoot.GetComponentsInChildren<UIItemWidget>();
            for (int i = 0; i < widgets.Length; i++)
            {
                this.resources.DeleteInstance(widgets[i].gameObject, false);
            }
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            string str = sevent;
            if (str != null)
            {
                // Only "ImageScreenShot" is handled here; any other non-null event returns after
                // the base handling.
                if (!(str == "ImageScreenShot"))
                {
                    return;
                }
                byte[] datas = obj as byte[];
                // A payload that is not a byte array, or is empty, is ignored.
                if ((datas != null) && (datas.Length > 0))
                {
                    // Any overlay from an earlier upload is closed before a new one is opened, so
                    // only one is referenced at a time.
                    if (this.load_hand != null)
                    {
                        this.load_hand.Close();
                        this.load_hand = null;
                    }
                    this.load_hand = Singleton<LoadingUIMgr>.singleton.Open();
                    // The helper stores the bytes and reports success plus a path. On success the
                    // path goes to the server as a custom icon with id -1, and the local
                    // customIcon changes only when the server answers.
                    Resource360StoreHelper.SetDate(null, datas, delegate (bool ret, string path) {
                        if (ret)
                        {
                            Player.Me.SendR("SetIcon", new object[] { -1, path }).OnResult = delegate (object ret_v) {
                                Player.Me.baseInfo.customIcon = path;
                                Singleton<UIMgr>.singleton.BoradCast("OnChangeIcon", null);
                                Player.Me.UpdateChatInfo();
                                this.Close();
                            };
                        }
                        else
                        {
                            // A failed store shows message box 0x16 and leaves the view open for
                            // another try.
                            Singleton<MessageBoxMgr>.singleton.Open(new MessgeBoxRequest(0x16, false));
                        }
                        // The overlay closes as soon as the store callback runs, before the
                        // SetIcon answer arrives.
                        if (this.load_hand != null)
                        {
                            this.load_hand.Close();
                        }
                        this.load_hand = null;
                    });
                }
                return;
            }
        }

        public void OnBtnListClick(int type)
        {
            // Example: with three tab buttons, type 1 selects index 1 and deselects 0 and 2.
            for (int i = 0; i < this.big_btn_list.Count; i++)
            {
                if (i == type)
                {
                    this.big_btn_list[i].SetSelect(true);
                }
                else
                {
                    this.big_btn_list[i].SetSelect(false);
                }
            }
            // Clearing first keeps portrait and frame items from mixing under iconRoot.
            this.ClearContent();
            // Any type that is not HeadIcon shows the frame list.
            this.choose_type = (ChooseIconType) type;
            if (this.choose_type == ChooseIconType.HeadIcon)
            {
                this.ShowHeadIcon();
            }
            else
            {
                this.ShowHeadFrame();
            }
        }

        public void OnOK()
        {
            // Nothing is sent until an item has been clicked.
            if (this.icon_id >= 0)
            {
                if (this.choose_type == ChooseIconType.HeadIcon)
                {
                    IAsyncCall call = Player.Me.SendR("SetIcon", new object[] { this.icon_id, string.Empty });
                    // Delegate.Combine appends OnSetIcon after any handler already on the call, so
                    // both run on the answer.
                    call.OnResult = (Action<object>) Delegate.Combine(call.OnResult, new Action<object>(this.OnSetIcon));
                }
                else
                {
                    IAsyncCall call = Player.Me.SendR("SetFrame", this.icon_id);
                    call.OnResult = (Action<object>) Delegate.Combine(call.OnResult, new Action<object>(this.OnSetFrame));
                }
            }
        }

        private void OnSetFrame(object ret_v)
        {
            // icon_id is read when the answer arrives. Listeners of OnChangeFrame refresh from the
            // copied frame_id.
            Player.Me.baseInfo.frame_id = this.icon_id;
            Singleton<UIMgr>.singleton.BoradCast("OnChangeFrame", null);
            this.Close();
        }

        private void OnSetIcon(object ret_v)
        {
            Player.Me.baseInfo.icon_id = this.icon_id;
            // A table portrait replaces any uploaded picture, so customIcon is emptied and the
            // numeric icon_id is what gets shown.
            Player.Me.baseInfo.customIcon = string.Empty;
            Singleton<UIMgr>.singleton.BoradCast("OnChangeIcon", null);
            Player.Me.UpdateChatInfo();
            this.Close();
        }

        private void ShowHeadFrame()
        {
            // Each tab switch disables OK. icon_id still holds the earlier pick, so only a new
            // click in this tab re-enables the button.
            this.okButton.interactable = false;
            this.uploadButton.SetActive(false);
            // One HeadFrameItem per Avatar table row. A row whose prefab fails to instantiate, or
            // lacks a HeadFrame component, gets no item.
            foreach (Avatar_TableItem item in TableMgr.singleton._Avatar_Table.getEnumeratorT())
            {
                GameObject frameObj = base.resources.AddGameInstanceAsSubObject("UI/Main/HeadFrameItem", this.iconRoot);
                if (frameObj != null)
                {
                    HeadFrame icon = frameObj.GetComponent<HeadFrame>();
                    if (icon)
                    {
                        icon.onClick += delegate {
                            // Keeps a single selection: the previous frame loses its mark before
                            // the clicked one is marked.
                            if (this.cur_frame != null)
                            {
                                this.cur_frame.SetChoose(false);
                                this.cur_frame = null;
                            }
                            this.cur_frame = icon;
                            icon.SetChoose(true);
                            this.icon_id = item.id;
                            this.okButton.interactable = true;
                        };
                        icon.SetByIcon(item.id);
                    }
                }
            }
        }

        private void ShowHeadIcon()
        {
            this.okButton.interactable = false;
            // The upload button shows only on the portrait tab.
            this.uploadButton.SetActive(true);
            // One PlayerIcon per headIcon table row, with the same skip rules as the frame list.
            foreach (headIcon headRes in TableMgr.singleton._headIcon.items)
            {
                GameObject iconObj = base.resources.AddGameInstanceAsSubObject("UI/Main/PlayerIcon", this.iconRoot);
                if (iconObj != null)
                {
                    PlayerIcon icon = iconObj.GetComponent<PlayerIcon>();
                    if (icon)
                    {
                        icon.onClick += delegate {
                            // Keeps a single selection: the previous portrait's ready marker is
                            // cleared before the clicked one is set.
                            if (this.cur_icon != null)
                            {
                                this.cur_icon.SetReady(false);
                                this.cur_icon = null;
                            }
                            this.cur_icon = icon;
                            icon.SetReady(true);
                            this.icon_id = headRes.id;
                            this.okButton.interactable = true;
                        };
                        icon.SetByIcon(headRes.id);
                    }
                }
            }
        }

        public void UploadIcon()
        {
            Singleton<UIMgr>.singleton.Open("UploadImage", null);
        }
    }
}
