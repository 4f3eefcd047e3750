/*
 * Prize-box screen: each draw-table row fills one box button, and clicking a box selects it, shows
 * its mesh and records it as currentBoxId. Opening sends DrawBox for that id. Box 3 is free once
 * its cooldown has passed; for other draws the cost is checked against rmb, and a recharge prompt
 * appears if the player is short. A successful result plays the mesh animation, fills the reward
 * list and refreshes both currencies. RefreshMoney also restarts CdTime, which counts the
 * free-draw cooldown down each frame and swaps the price icon for the free-draw text when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Game;
using Game.UI;
using Game.Data;
using UnityEngine.UI;

namespace Game.UI
{
    public class ChoujiangUI : Game.UI.View
    {
        public GameObject[] boxes;
        public Button btndakai;
        public Text moneyTxt;
        public Text redMoneytTxt;
        public Text cdTimeTxt;
        public GameObject dakaibaoxiang;
        public GameObject btnagain;
        public GameObject priceIcon;
        public GameObject freeDrawTxt;
        public Transform parentPanel;
        public GameObject darwItem;

        private _Table<Avatar_TableItem> avatarTable;
        private _Table<Avatar_s_TableItem> avatarTableStr;
        /// <summary>
        /// Draw id of the selected box; the box click handlers set it and OpenBox reads it.
        /// </summary>
        private int currentBoxId;
        /// <summary>
        /// Running countdown coroutine, kept so RefreshMoney can stop it before starting a new one.
        /// </summary>
        private Coroutine c;

        /// <summary>
        /// Mesh of the selected box; OpenBox reads it, so a box must be selected first, which
        /// InitView does.
        /// </summary>
        private GameObject curMesh;


        protected override void CreateImp(object val)
        {

        }
        void Start()
        {
            InitView();
        }
        public void InitView()
        {
            RefreshMoney();
            avatarTable = TableBaseMgr.singleton._Avatar_Table;
            avatarTableStr = TableBaseMgr.singleton._Avatar_s_Table;
            var drawTable = TableBaseMgr.singleton._Draw_Table;
            var drawTableStr = TableBaseMgr.singleton._Draw_s_Table;
            foreach (Draw_TableItem drawRow in drawTable.getEnumeratorT())
            {
                // Box names come from the string table row with the same id as the draw row.
                LoadBoxInfo(drawRow, drawTableStr[drawRow.id].name);
            }
            btndakai.onClick.AddListener(OpenBox);
            btnagain.GetComponent<Button>().onClick.AddListener(OpenBox);
            // Invoking the third box's click listeners selects draw id 3 at start, which also sets
            // curMesh.
            boxes[2].GetComponent<Button>().onClick.Invoke();
        }
        private void LoadBoxInfo(Draw_TableItem drawTableItem, string boxName)
        {
            // Draw ids are 1-based: id 1 fills boxes[0] and uses the child named mesh1.
            GameObject currentBox = boxes[drawTableItem.id - 1];
            ((Text)currentBox.transform.FindChild("boxName").GetComponent("Text")).text = boxName;
            ((Text)currentBox.transform.FindChild("priceIcon/PriceTxt").GetComponent("Text")).text = drawTableItem.cost + "";
            RawImage icon = ((RawImage)currentBox.transform.FindChild("boxIcon").GetComponent("RawImage"));
            GameObject mesh = transform.FindChild("mesh" + drawTableItem.id).gameObject;

            // All boxes go back to normal scale and all meshes are hidden; then only this box gets
            // the xuanzhong highlight and a 1.1 scale, its mesh is reset and shown, and the result
            // panel is hidden.
            currentBox.GetComponent<Button>().onClick.AddListener(() => {
                for (int i = 0; i < boxes.Length; i++)
                {
                    boxes[i].transform.localScale = Vector3.one;
                    boxes[i].transform.FindChild("xuanzhong").gameObject.SetActive(i == drawTableItem.id - 1);
                    transform.FindChild("mesh" + (i + 1)).gameObject.SetActive(false);
                }
                currentBox.transform.localScale = Vector3.one*1.1f;
                mesh.GetComponent<ChouJiangAnimControl>().ResetAnim();
                mesh.SetActive(true);
                curMesh = mesh;
                ChangeOpenBoxObj(false);
                currentBoxId = drawTableItem.id;
            }
            );
        }
        private void OpenBox()
        {
            // Clicks are ignored while the open animation plays.
            if (curMesh.GetComponent<Animation>().isPlaying)
            {
                return;
            }
            curMesh.GetComponent<ChouJiangAnimControl>().ResetAnim();
            RefreshMoney();
            Draw_TableItem drawTableItem = TableMgr.singleton._Draw_Table.GetItemByID(currentBoxId);
            if (drawTableItem == null)
            {
 
                return;
            }
            // Free path for box 3: once the seconds since mLastFreeDrawTime reach
            // free_draw_cd_time, the rmb check is skipped; with a 3600 cooldown, 3600 or more
            // elapsed seconds qualify.
            if (currentBoxId == 3 && TimeMgr.singleton.secondL - Player.Me.data.mLastFreeDrawTime >= TableMgr.singleton.values.free_draw_cd_time)
            {

            }
            else if (Player.Me.baseInfo.rmb < drawTableItem.cost)
            {
                // Short of rmb: a message box opens, only the Yes answer opens the recharge
                // window, and no draw request is sent.
                MessgeBoxRequest req = new MessgeBoxRequest(48, true);
                req.MessageBoxEvent += (MessgeBoxRequest.eEvent _event) =>
                {
                    if (_event != MessgeBoxRequest.eEvent.eEventOK)
                        return;

                    UIMgr.singleton.Open("RechargeUI");
                };

                MessageBoxMgr.singleton.Open(req);
                return;
            }
            int sentBoxId = currentBoxId;
            GameObject sentMesh = curMesh;
            Player.Me.SendR("DrawBox", sentBoxId).OnResult = delegate (object obj)
            {
                if (obj == null)
                {
                    return;
                }
                // Every successful box 3 draw stamps the local free-draw time with the current
                // second, so the countdown restarts when RefreshMoney runs below.
                if (sentBoxId == 3)
                {
                    Player.Me.data.mLastFreeDrawTime = TimeMgr.singleton.secondL;
                }
                sentMesh.GetComponent<Animation>().Play();

                // The animation has already started, so a payload that isn't a DrawData list still
                // plays it but shows no rewards.
                List<DrawData> draws = obj as List<DrawData>;
                if (draws == null)
                {
                    return;
                }


                CreateItem(draws);
                ChangeOpenBoxObj(true);
                RefreshMoney();
                // The main screen updates its own draw animation, and the sound plays 0.3 seconds
                // later.
                var mainUIWin = UIMgr.singleton.Find("MainUI");
                MainUI mainUI = mainUIWin.view as MainUI;
                mainUI.UpdateChoujiangAnim();
                GameMain.singleton.invoker.Invoke(0.3f, () => {
                    Singleton<AudioManager>.singleton.PlayAudio(86);
                });

            };
        }
        void CreateItem(List<DrawData> drawDatas)
        {
            if (drawDatas == null)
            {
                return;
            }
            // Old reward entries are removed before the new ones are created.
            ClearParent(parentPanel);
            for (int i = 0; i < drawDatas.Count; i++)
            {

                GameObject itemObj = resources.CreatItemAtParent(darwItem, parentPanel);
                itemObj.SetActive(true);
                ((Text)itemObj.transform.FindChild("name").GetComponent("Text")).text = avatarTableStr[drawDatas[i].m_id].name;
                itemObj.transform.FindChild("New").gameObject.SetActive(drawDatas[i].m_is_new);
                itemObj.transform.FindChild("Have").gameObject.SetActive(!drawDatas[i].m_is_new);
                itemObj.transform.FindChild("zhuanhuan").gameObject.SetActive(!drawDatas[i].m_is_new);
                // Items already owned show the red money they turn into, formatted with string
                // 51022; new items show only the New tag.
                if (!drawDatas[i].m_is_new)
                {
                    ((Text)itemObj.transform.FindChild("zhuanhuan/ChangeTxt").GetComponent("Text")).text = string.Format(TableMgr.s_singleton._String[51022].m_value, drawDatas[i].m_red_money);
                }
                RawImage icon = ((RawImage)itemObj.transform.FindChild("yuansu").GetComponent("RawImage"));
                RawImage rareIcon = ((RawImage)itemObj.transform.FindChild("pinjie").GetComponent("RawImage"));
                resources.LoadImage(icon, avatarTable[drawDatas[i].m_id].icon);
                resources.LoadImage(rareIcon, GetPinJiePathByRare(avatarTable[drawDatas[i].m_id].rare));
                Button useBtn = ((Button)itemObj.transform.FindChild("UseBtn").GetComponent("Button"));
                // Id and type are copied into locals inside the loop so each button's listener
                // keeps its own item instead of reading i later.
                int nId = drawDatas[i].m_id;
                int m_type = drawDatas[i].m_type;

                useBtn.onClick.RemoveAllListeners();
                useBtn.onClick.AddListener(() =>
                {
                    UseGoods((GameItemType)m_type, nId, itemObj);
                });
            }
        }
        private void UseGoods(GameItemType type, int nId, GameObject currentGood)
        {
            CSingleton<SettingModel>.Instance.SetCustomizationData(type, nId, UseFinish, currentGood);
        }
        /// <summary>
        /// Hides the UseBtn under the GameObject in objs[0] and refreshes the money texts.
        /// </summary>
        private void UseFinish(object[] objs)
        {
            ((GameObject)objs[0]).transform.FindChild("UseBtn").gameObject.SetActive(false);
            RefreshMoney();
        }
        private string GetPinJiePathByRare(int rare)
        {
            // Rare 1 maps to the ss frame, 2 to s, and 3 or any other value to a.
            string ssObjName = "Image/Equal/Equal_a";
            switch (rare)
            {
                case 1:
                    ssObjName = "Image/Equal/Equal_ss";

                    break;
                case 2:
                    ssObjName = "Image/Equal/Equal_s";

                    break;
                case 3:
                    ssObjName = "Image/Equal/Equal_a";

                    break;
            }
            return ssObjName;
        }
        private void ClearParent(Transform parent)
        {
            if (parent == null)
            {
                return;
            }
            // Children are collected first and destroyed afterwards, so the loop over the
            // transform doesn't run while objects are being removed.
            List<Transform> allChild = new List<Transform>();
            foreach (Transform child in parent.transform)
            {
                allChild.Add(child);
            }
            for (int i = 0; i < allChild.Count; i++)
            {
                GameObject.Destroy(allChild[i].gameObject);
            }
        }
        private void ChangeOpenBoxObj(bool open)
        {
            dakaibaoxiang.gameObject.SetActive(open);
            btnagain.gameObject.SetActive(open);
        }
        private void RefreshMoney()
        {
            // Without player data the texts and the countdown are left as they are.
            if (Player.Me == null || Player.Me.baseInfo == null)
            {
                return;
            }
            moneyTxt.text = Player.Me.baseInfo.rmb + "";
            redMoneytTxt.text = Player.Me.data.red_money + "";
            // Stopping the previous coroutine keeps a single countdown running, since RefreshMoney
            // is called from several places.
            if (c != null)
            {
                StopCoroutine(c);
            }
            c = StartCoroutine(CdTime());

        }

        IEnumerator CdTime()
        {

            //当到达免费抽次数后，隐藏所有RMb相关的图标和显示“免费抽”；
            long cdtime = 0;
            // A last free time of zero or less means no free draw is recorded: cdtime keeps that
            // value, no countdown runs and the free-draw text shows.
            if (Player.Me.data.mLastFreeDrawTime <= 0)
            {
                cdtime = Player.Me.data.mLastFreeDrawTime;
            }
            else
            {
                // Remaining seconds are the cooldown minus the seconds since the last free draw;
                // with a 3600 cooldown and 600 elapsed, 3000 remain.
                cdtime = TableMgr.singleton.values.free_draw_cd_time - (TimeMgr.singleton.secondL - Player.Me.data.mLastFreeDrawTime);
            }
            float cdTimeFloat = (float)cdtime;
            JudgeCdtimeShow(cdTimeFloat > 0);
            while (cdTimeFloat > 0)
            {

                // Frame time is subtracted and the rest split into hours, minutes and seconds;
                // 3725.4 gives 1, 2 and 5 and shows 01:02:05.
                cdTimeFloat -= Time.deltaTime;
                int hour = (int)(cdTimeFloat / 60 / 60);
                int min = (int)((cdTimeFloat - hour * 3600)) / 60;
                int sec = (int)((cdTimeFloat - hour * 3600)) % 60;
                cdTimeTxt.text = string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
                yield return new WaitForSeconds(0);
            }
            // After the loop the value is zero or below, so this switches to the free-draw
            // display.
            JudgeCdtimeShow(cdTimeFloat > 0);
        }
        void JudgeCdtimeShow(bool cdTimeIsShow)
        {
            // True shows the timer and price icon; false shows the free-draw text instead.
            cdTimeTxt.gameObject.SetActive(cdTimeIsShow);
            priceIcon.gameObject.SetActive(cdTimeIsShow);
            freeDrawTxt.gameObject.SetActive(!cdTimeIsShow);

        }
        public void OnRechargeClick()
        {
            UIMgr.singleton.Open("RechargeUI");
        }
        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            if (sevent == "SendToServerOrderReturn")
            {
                // When a recharge order returns, only the rmb text updates; the countdown isn't
                // restarted.
                moneyTxt.text = Player.Me.baseInfo.rmb + "";
            }
        }
        public void OnCloseClick()
        {
            UIMgr.singleton.Close(window);
        }
    }
}
