/*
 * Shows an in-battle prompt built from one FightUI table row: Init plays its sound and sets logo,
 * texts, cover and title, then picks which buttons appear. Button clicks raise the matching event,
 * report PlayerOpt to the current scene's player for the left and right buttons, and usually end
 * in Close, which clears the row and the three button handlers, hides the panel and raises
 * OnClose. NeedTarget and OkClose read the row, so they reflect the last Init until Close.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Battles.Scenes;

namespace Game.UI
{
    public class ChooseUI : UIItemWidget
    {
        public RawImage logo;
        public RawImage icon;
        public GameObject head_icon;
        public GameObject background;
        public Button left_btn;
        public Button right_btn;
        public GameObject middle_btn;
        public Image left_text;
        public Image right_text;
        public Image middle_text;
        public Text target_text;
        public Text no_target_text;
        public Text title_text;
        public Image left_img;
        public Image right_img;
        public FightUI_TableItem ui_res;

        public delegate void OnBtnClick();
        public event OnBtnClick OnLeftBtnClick;
        public event OnBtnClick OnRightBtnClick;
        public event OnBtnClick OnMiddleBtnClick;
        /// <summary>
        /// Close does not clear OnClose, so its subscribers stay across prompts while the button
        /// handlers do not.
        /// </summary>
        public event OnBtnClick OnClose;

        private GameObject logo_eff;

        void Start()
        {

        }

        void Update()
        {

        }

        public void Init(FightUI_TableItem res,bool dead)
        {
            ui_res = res;
            // A null row still replaces the old one, so NeedTarget and OkClose then return false.
            if (ui_res == null)
                return;
            Singleton<AudioManager>.singleton.PlayAudio(ui_res.soundid);
            // Each Init replaces the previous logo effect.
            if (logo_eff != null)
                resources.DeleteInstance(logo_eff);
            if (string.IsNullOrEmpty(ui_res.pic))
                logo.gameObject.SetActive(false);
			else
			{
				logo_eff = resources.AddGameInstanceAsSubObject(ui_res.effect, logo.transform);
                resources.LoadImage(logo, ui_res.pic);
                logo.gameObject.SetActive(true);
            }
            // Rows with icon 1, or without textid, start with both texts hidden; SetIcon later
            // fills the target text with the chosen seat.
            if (ui_res.textid > 0 && ui_res.icon != 1)
            {
                no_target_text.gameObject.SetActive(true);
                target_text.gameObject.SetActive(false);
                no_target_text.text = Singleton<ClientString>.singleton.GetClientString(ui_res.textid);
            }
            else
            {
                target_text.gameObject.SetActive(false);
                no_target_text.gameObject.SetActive(false);
            }
            if (ui_res.cover == 1)
                background.gameObject.SetActive(true);
            else
                background.gameObject.SetActive(false);
            if (ui_res.titleid > 0)
                title_text.text = Singleton<ClientString>.singleton.GetClientString(ui_res.titleid);
            else
                title_text.text = string.Empty;
            // A dead player whose row lacks dead_show 1 sees the logo and texts but no head icon
            // or buttons.
            if (dead && ui_res.dead_show != 1)
                return;
            head_icon.gameObject.SetActive(ui_res.icon == 1);
            ShowBtns();
        }

        public void EnableRightButton(bool enable)
        {
            if (right_btn)
                right_btn.interactable = enable;
        }

        private void ShowBtns()
        {
            // cancel takes precedence over choose: a row with both set shows only the middle
            // button, and a row with neither shows none.
            if(ui_res.cancel == 1)
            {
                middle_btn.SetActive(true);
                left_btn.gameObject.SetActive(false);
                right_btn.gameObject.SetActive(false);
            }
            else if(ui_res.choose == 1)
            {
                middle_btn.SetActive(false);
                left_btn.gameObject.SetActive(true);
                right_btn.gameObject.SetActive(true);
            }
            else
            {
                middle_btn.SetActive(false);
                left_btn.gameObject.SetActive(false);
                right_btn.gameObject.SetActive(false);
            }
            // With confirm 1 the right button stays disabled until EnableRightButton(true) is
            // called.
            if (ui_res.confirm == 1)
                right_btn.interactable = false;
            else
                right_btn.interactable = true;
            // A label image changes only when its picture row exists; otherwise the previous image
            // stays.
            var left_Res = TableMgr.singleton._Picture.GetItemByID(ui_res.left_text);
            if(left_Res != null)
            {
                resources.LoadImage(left_text, left_Res.path);
                left_text.SetNativeSize();
            }
            var right_res = TableMgr.singleton._Picture.GetItemByID(ui_res.right_text);
            if (right_res != null)
            {
                resources.LoadImage(right_text, right_res.path);
                right_text.SetNativeSize();
            }
            var middle_res = TableMgr.singleton._Picture.GetItemByID(ui_res.middle_text);
            if (middle_res != null)
            {
                resources.LoadImage(middle_text, middle_res.path);
                middle_text.SetNativeSize();
            }
            // alpha 1 fades only the left and right buttons and labels to half opacity; the middle
            // button is never tinted.
            if(ui_res.alpha == 1)
            {
                Color color = new Color(1f, 1f, 1f, 0.5f);
                left_img.color = color;
                right_img.color = color;
                left_text.color = color;
                right_text.color = color;
            }
            else
            {
                Color color = new Color(1f, 1f, 1f, 1f);
                left_img.color = color;
                right_img.color = color;
                left_text.color = color;
                right_text.color = color;
            }
        }

        public void SetIcon(Game.Data.PlayerInfo info,int pos)
        {
            // ui_res is read without a null check, so this needs a prior Init with a non-null row;
            // the target text is shown only for rows with textid and a positive seat.
            Resource360StoreHelper.GetIconTexure(resources, icon,info.icon_id,info.customIcon);
            if(ui_res.textid > 0 && pos > 0)
            {
                target_text.text = Singleton<ClientString>.singleton.GetClientString(ui_res.textid,pos);
                target_text.gameObject.SetActive(true);
                no_target_text.gameObject.SetActive(false);
            }
        }

        public bool NeedTarget()
        {
            if (ui_res == null)
                return false;
            return ui_res.target == 1;
        }

        public bool OkClose()
        {
            if (ui_res == null)
                return false;
            return ui_res.ok_close == 1;
        }

        public void OnLBtnClick()
        {
            if (OnLeftBtnClick != null)
                OnLeftBtnClick();
            if (SceneMgr.singleton.curScene != null)
                SceneMgr.singleton.curScene.player.SendR("PlayerOpt");
            Close();
        }

        public void OnRBtnClick()
        {
            if (OnRightBtnClick != null)
                OnRightBtnClick();
            if (SceneMgr.singleton.curScene != null)
                SceneMgr.singleton.curScene.player.SendR("PlayerOpt");
            // Without ok_close the panel stays open with its buttons hidden and its handlers still
            // attached.
            if (ui_res.ok_close == 1)
                Close();
            else
            {
                middle_btn.SetActive(false);
                left_btn.gameObject.SetActive(false);
                right_btn.gameObject.SetActive(false);
            }
        }

        public void OnMBtnClick()
        {
            if (OnMiddleBtnClick != null)
                OnMiddleBtnClick();
            Close();
        }

        public void Close()
        {
            // Handlers are dropped before OnClose runs, so a closed prompt cannot fire button
            // events; the logo effect is kept until the next Init deletes it.
            ui_res = null;
            OnLeftBtnClick = null;
            OnRightBtnClick = null;
            OnMiddleBtnClick = null;
            middle_btn.SetActive(false);
            left_btn.gameObject.SetActive(false);
            right_btn.gameObject.SetActive(false);
            head_icon.gameObject.SetActive(false);
            target_text.gameObject.SetActive(false);
            no_target_text.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            if (OnClose != null)
                OnClose();
        }
    }
}
