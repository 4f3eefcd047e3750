/*
 * A paged view that lists face effects under three tabs (times, permanent, owned). In PREVIEW mode
 * it runs over a Homeland camera preview, and in FIGHT mode inside a BattleScene. Start registers
 * the view with FaceUCore, checks that the device supports beauty, and closes the view if it does
 * not. initFaceU then clears the pages, asks the server for the player's counts per entry, and
 * fills pages with FaceUItem cells when the reply arrives. buyInfo, the ID-to-count map from that
 * reply, is shared with every cell. A click on a cell sets curChoiceItem and may call buy, which
 * replaces buyInfo when the purchase succeeds. A request serial drops replies that belong to
 * superseded tab switches.
 */
using UnityEngine.UI;
using Game.Battles.Scenes;
using System;
using UI.Pagination;
using System.Collections.Generic;
using UnityEngine;
namespace Game.UI
{
    /// <summary>
    /// Pairs a config row with the rank used to order the owned tab; lower ranks come first.
    /// </summary>
    public class SortItem
    {
        public FaceUConfig item;
        public int sortIndex;
    }
    public class FaceUUI : View
    {
        /// <summary>
        /// A new page starts whenever the running index is a multiple of this value; for example,
        /// 13 cells fill pages holding 0-5, 6-11 and 12.
        /// </summary>
        public const int PAGE_ITEM_COUNT = 6;

        public Text Waring;
        public Text zuan;
        /// <summary>
        /// Start and initFaceU branch on this value, so it must be set through SetMode before Start
        /// runs.
        /// </summary>
        public FaceUMode faceUmode = FaceUMode.PREVIEW;
        public FaceUItem curChoiceItem;

        public GameObject preview_zuan;
        public Text preview_price;
        public UnityEngine.UI.Image preview_image;

        public UnityEngine.UI.Image jici;
        public UnityEngine.UI.Image yongjiu;
        public UnityEngine.UI.Image yiyongyou;
        public GameObject previewbuy;

        public global::UI.Pagination.PagedRect PageRoot;
        /// <summary>
        /// Null until the GetPlayerFaceU reply arrives. Cells read it through CheckIsOwn without a
        /// null check, which is why cells are only created inside that reply.
        /// </summary>
        public Dictionary<int, int> buyInfo;

        /// <summary>
        /// Starts on the times tab, because tab_type_times is 1.
        /// </summary>
        private int curChoiceIndex = 1;
        /// <summary>
        /// Incremented on each initFaceU, and each reply compares it with the value captured when
        /// its request was sent.
        /// </summary>
        private int requestSerial = 0;

        private string language1
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70100);
            }
        }
        private string language2
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70101);
            }
        }
        private string language3
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70102);
            }
        }
        private string language4
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70103);
            }
        }

        private string language5
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70211);
            }
        }

        /// <summary>
        /// Static, so it outlives this view. After one failed support check in preview, later
        /// preview opens close at once.
        /// </summary>
        public static bool supportFace = true;


        public void SetMode(FaceUMode mode)
        {
            faceUmode = mode;
        }

        public void Start()
        {
            FaceUCore.faceuUI = this;
            if (faceUmode == FaceUMode.PREVIEW)
            {
                // Preview mode expects the current scene to be a Homeland.
                Homeland scene = SceneMgr.singleton.curScene as Homeland;
                if (!supportFace)
                {
                    Singleton<Game.UI.TipMgr>.singleton.ShowItem(language5);
                    this.Close();
                    return;
                }

                Game.Commands.BaseCommand cmd = scene.TurnOnVideo(preview_image);
                // Beauty is switched on once the video command starts; only then is device support
                // checked, and the view closes if support is missing.
                cmd.onStart += delegate (Game.Commands.BaseCommand _cmd)
                {
                    scene.video.OpenBeauty(true);
                    if (!scene.video.deviceIsSupportBeauty())
                    {
                        Singleton<TipMgr>.singleton.ShowItem(language5);
                        supportFace = false;
                        this.Close();
                    }
                };
                RotationImage(scene);
            }
            else
            {
                if (Singleton<SceneMgr>.singleton.curScene != null)
                {
                    BattleScene scene = Singleton<SceneMgr>.singleton.curScene as BattleScene;
                    // In fight mode the view closes when there is no scene or the battle video
                    // does not support beauty.
                    if (!scene.video.deviceIsSupportBeauty())
                    {
                        Singleton<TipMgr>.singleton.ShowItem(language5);
                        this.Close();
                    }
                }
                else
                {
                    this.Close();
                }
            }
            this.initFaceU();
        }

        private void RotationImage(Homeland scene)
        {
            // Sets the default rotation, then replaces it based on beauty support.
            RectTransform rectTransform = preview_image.GetComponent<RectTransform>();
            rectTransform.rotation = VideoDefine.DEFAULT_ROTTATION;
            if (scene.video.deviceIsSupportBeauty())
            {
                rectTransform.rotation = VideoDefine.ANDROID_FACEU_ROTATION;
            }
            else
            {
                rectTransform.rotation = VideoDefine.ANDROID_ROTATION;
            }
        }

        private void initFaceU()
        {
            //初始化list
            if (faceUmode == FaceUMode.PREVIEW)
            {
                preview_zuan.SetActive(false);
                preview_price.gameObject.SetActive(false);
            }
            // Old pages are removed before any new request, so cells from the previous tab never
            // mix with the new ones.
            PageRoot.RemoveAllPages(true);
            // Taken before the request is sent, so any reply still pending from an earlier call
            // fails the serial check.
            int serial = ++requestSerial;
            initTabShow();
            zuan.text = Player.Me.baseInfo.rmb.ToString();
            if (faceUmode == FaceUMode.FIGHT)
            {
                BattleScene scene = SceneMgr.singleton.curScene as BattleScene;
                if (scene != null)
                {
                    if (!scene.video.deviceIsSupportBeauty())
                    {
                        // On an unsupported device, the warning is shown and the method returns
                        // before sending a request, so the list stays empty.
                        Waring.text = language1;
                        Waring.gameObject.SetActive(true);
                        return;
                    }
                }
            }
            else
            {
                Homeland scene = SceneMgr.singleton.curScene as Homeland;
                if (scene != null)
                {
                    if (!scene.video.deviceIsSupportBeauty())
                    {
                        Waring.text = language1;
                        Waring.gameObject.SetActive(true);
                        return;
                    }
                }
            }

            Waring.gameObject.SetActive(false);

            // Built synchronously and sorted by price, so the non-owned tabs list entries from
            // cheapest upward.
            List<FaceUConfig> ConfigList = GetConfigList();
            global::UI.Pagination.Page curPage = null;
            Player.Me.SendR("GetPlayerFaceU").OnResult += delegate (object obj)
            {
                if (this == null)
                {
                    return;
                }

                // For example, clicking ClickForever and then ClickOwn quickly makes serials 2 and
                // 3; when the reply for serial 2 arrives, requestSerial is 3 and the reply is
                // ignored.
                if (serial != requestSerial)
                {
                    return;
                }

                buyInfo = obj as Dictionary<int, int>;
                int index = 0;
                List<SortItem> tempList = new List<SortItem>();
                if (curChoiceIndex == FaceUItem.tab_type_bought)
                {
                    // Entries with a count of 0 are left out of the owned tab.
                    foreach (int id in buyInfo.Keys)
                    {
                        if (buyInfo[id] == 0)
                        {
                            continue;
                        }

                        SortItem temp = new SortItem();
                        FaceUConfig item = TableMgr.singleton._FaceU_Config.GetItemByID(id);
                        // Later rules overwrite earlier ranks, so the final order is free non-vip
                        // 1, vip 2, paid times 3, paid permanent 4, achievement 5. For example, a
                        // paid permanent vip entry gets 4 and then 2.
                        if (item.source == FaceUItem.source_from_achievement)
                        {
                            temp.sortIndex = 5;
                            temp.item = item;
                        }

                        if (item.type == FaceUItem.tab_type_permanent && item.price > 0)
                        {
                            temp.sortIndex = 4;
                            temp.item = item;
                        }

                        if (item.type == FaceUItem.tab_type_times && item.price > 0)
                        {
                            temp.sortIndex = 3;
                            temp.item = item;
                        }
                        if (item.vip)
                        {
                            temp.sortIndex = 2;
                            temp.item = item;
                        }
                        if (item.price == 0 && !item.vip)
                        {
                            temp.sortIndex = 1;
                            temp.item = item;
                        }

                        tempList.Add(temp);
                    }

                    // Ascending by rank. List.Sort is not stable, so entries with equal ranks can
                    // appear in any order.
                    tempList.Sort((SortItem item1, SortItem item2) =>
                    {
                        return item1.sortIndex - item2.sortIndex;
                    });

                    for (int i = 0; i < tempList.Count; i++)
                    {
                        if (index % (PAGE_ITEM_COUNT) == 0)
                        {
                            curPage = PageRoot.AddPageUsingTemplate();
                        }

                        GameObject go = resources.AddGameInstanceAsSubObject("UI/liwumengyan/mengyanItem", curPage.transform);
                        FaceUItem item = go.GetComponent<FaceUItem>();

                        item.ID = tempList[i].item.id;
                        item.parentUI = this;
                        item.init();
                        ++index;
                    }
                }
                else
                {
                    for (int i = 0; i < ConfigList.Count; i++)
                    {
                        // Other tabs show entries whose type equals the tab value. Achievement
                        // entries are added only when buyInfo holds their ID, with any count,
                        // including 0.
                        if (ConfigList[i].type != curChoiceIndex)
                        {
                            continue;
                        }
                        //成就用
                        if (ConfigList[i].source == FaceUItem.source_from_achievement && !buyInfo.ContainsKey(ConfigList[i].id))
                        {
                            continue;
                        }

                        if (index % (PAGE_ITEM_COUNT) == 0)
                        {
                            curPage = PageRoot.AddPageUsingTemplate();
                        }

                        GameObject go = resources.AddGameInstanceAsSubObject("UI/liwumengyan/mengyanItem", curPage.transform);
                        FaceUItem item = go.GetComponent<FaceUItem>();

                        item.ID = ConfigList[i].id;
                        item.parentUI = this;
                        item.init();
                        ++index;
                    }
                }
            };
        }

        public void ClickForever()
        {
            // Clicking the tab already shown does nothing; otherwise the tab changes and the list
            // is rebuilt.
            if (curChoiceIndex == FaceUItem.tab_type_permanent)
            {
                return;
            }

            curChoiceIndex = FaceUItem.tab_type_permanent;
            initFaceU();
        }

        public void ClickTimes()
        {
            if (curChoiceIndex == FaceUItem.tab_type_times)
            {
                return;
            }
            curChoiceIndex = FaceUItem.tab_type_times;
            initFaceU();
        }

        public void ClickOwn()
        {
            if (curChoiceIndex == FaceUItem.tab_type_bought)
            {
                return;
            }
            curChoiceIndex = FaceUItem.tab_type_bought;
            initFaceU();
        }
        /// <summary>
        /// 看是否已经拥有
        /// </summary>
        /// <returns><c>true</c>, if own was checked, <c>false</c> otherwise.</returns>
        /// <param name="ID">I.</param>
        public bool CheckIsOwn(int ID)
        {
            // Needs buyInfo to be loaded; an ID with a count of 0 counts as not owned.
            if (buyInfo.ContainsKey(ID) && buyInfo[ID] > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 初始化前3个tab的选取状态
        /// </summary>
        private void initTabShow()
        {
            // Exactly one branch matches each tab value. The selected tab's image gets its nopress
            // or nopressed variant, and the other two images get their base versions.
            if (curChoiceIndex == FaceUItem.tab_type_bought)
            {
                resources.LoadImage(jici, "Image/mengyan/bgjici", string.Empty);
                resources.LoadImage(yongjiu, "Image/mengyan/bgyongjiu", string.Empty);
                resources.LoadImage(yiyongyou, "Image/mengyan/yiyongyounopress", string.Empty);
            }

            if (curChoiceIndex == FaceUItem.tab_type_times)
            {
                resources.LoadImage(jici, "Image/mengyan/bgjicinopressed", string.Empty);
                resources.LoadImage(yongjiu, "Image/mengyan/bgyongjiu", string.Empty);
                resources.LoadImage(yiyongyou, "Image/mengyan/yiyongyou", string.Empty);
            }

            if (curChoiceIndex == FaceUItem.tab_type_permanent)
            {
                resources.LoadImage(jici, "Image/mengyan/bgjici", string.Empty);
                resources.LoadImage(yongjiu, "Image/mengyan/bgyongjiunopressed", string.Empty);
                resources.LoadImage(yiyongyou, "Image/mengyan/yiyongyou", string.Empty);
            }
        }

        /// <summary>
        /// 生成FaceUConfig 列表，用于分页
        /// </summary>
        /// <returns></returns>
        private List<FaceUConfig> GetConfigList()
        {
            // Copies every config row and sorts by price in ascending order.
            List<FaceUConfig> ConfigList = new List<FaceUConfig>();
            int count = TableMgr.singleton._FaceU_Config.itemCount;
            foreach (FaceUConfig item in TableMgr.singleton._FaceU_Config.items)
            {
                ConfigList.Add(item);
            }

            ConfigList.Sort(delegate (FaceUConfig faceUconfig1, FaceUConfig faceUconfig2)
            {
                return faceUconfig1.price.CompareTo(faceUconfig2.price);
            });
            return ConfigList;
        }

        /// <summary>
        /// 购买GameObject
        /// </summary>
        public void buy()
        {
            // Does nothing when no cell is chosen or the chosen entry is free.
            if (curChoiceItem == null || curChoiceItem.itemConfig.price == 0)
            {
                return;
            }

            // A permanent entry that already has a buyInfo key, with any count, shows language4
            // instead of being bought again. This check is skipped while buyInfo is null.
            if (buyInfo != null && curChoiceItem.itemConfig.type == FaceUItem.tab_type_permanent
                                                                             && buyInfo.ContainsKey(curChoiceItem.ID))
            {
                string tip = language4;
                Singleton<TipMgr>.singleton.ShowItem(language4);
                return;
            }

            int rmb = Player.Me.baseInfo.rmb;

            Player.Me.SendR("ByFaceUItem", curChoiceItem.ID).OnResult += delegate (object obj)
            {

                // On success, the view takes the server's map and zuan balance and refreshes the
                // chosen cell, but only if the view still exists. The language3 tip is shown even
                // when the view is gone. MoneyNotEnough shows language2, and any other result
                // shows nothing.
                BuyMengyanRes res = (BuyMengyanRes)obj;
                if (res.res == ByItemRetResult.RetResult_Success)
                {
                    if (this != null)
                    {
                        buyInfo = res.mengyanDic;
                        zuan.text = res.rmb.ToString();
                        curChoiceItem.BuySuccessRefresh();
                    }

                    Singleton<TipMgr>.singleton.ShowItem(language3);
                }
                if (res.res == ByItemRetResult.RetResult_MoneyNotEnough)
                {
                    Singleton<TipMgr>.singleton.ShowItem(language2);
                }
            };
        }

        protected override void OnDestroy()
        {
            // Only preview mode turned the camera video on in Start, so only preview mode stops
            // it. The checks cover a missing scene manager or a scene that is not a Homeland.
            if (faceUmode == FaceUMode.PREVIEW)
            {
                if (Singleton<SceneMgr>.singleton != null && SceneMgr.singleton.curScene != null)
                {
                    Homeland scene = SceneMgr.singleton.curScene as Homeland;
                    if (scene != null)
                    {
                        scene.TurnStopVideo();
                    }
                }
            }
        }

        void Update()
        {

        }
    }
}
