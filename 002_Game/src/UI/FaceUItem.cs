/*
 * A list cell for one face effect entry. init looks up its config rows by ID, checks whether the
 * effect's files exist locally, and sets price, desc, zuan and selectImage from the entry's type,
 * price, source, vip flag and ownership, which it reads through parentUI. A click is routed by
 * parentUI.faceUmode: it may update the parent's preview buy controls, play the effect, stop the
 * running one, or ask parentUI to buy it. FaceUCore.config and FaceUCore.temp are shared static
 * state that name the active effect and the cell showing it, so a cell that starts an effect
 * re-inits the previous cell. ID and parentUI must be set, and parentUI.buyInfo loaded, before
 * init runs.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Game.UI
{
    public class FaceUItem : UIItemWidget
    {
        public GameObject downLoadIcon;
        public GameObject loadingIcon;
        public GameObject selectImage;
        public RawImage icon;
        public GameObject zuan;
        public Text price;
        public int ID;
        public int State;
        /// <summary>
        /// Compared with itemConfig.type and with FaceUUI's curChoiceIndex; tab_type_bought is only
        /// ever a tab value, the owned tab in FaceUUI.
        /// </summary>
        public const int tab_type_times = 1;
        public const int tab_type_permanent = 2;
        public const int tab_type_bought = 100;

        public const int source_from_achievement = 1;
        private string todo_language_1
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70200);
            }
        }
        private string todo_language_2
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70201);
            }
        }
        private string todo_language_3
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70202);
            }
        }
        private string todo_language_4
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70203);
            }
        }
        private string todo_language_5
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70204);
            }
        }
        private string todo_language_6
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70205);
            }
        }
        private string todo_language_7
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70206);
            }
        }
        private string todo_language_8
        {
            get
            {
                return Singleton<ClientString>.singleton.GetClientString(70207);
            }
        }


        public delegate void OnBtnClick(int id);
        public event OnBtnClick OnGiftClick;

        /// <summary>
        /// Key into ResourceFaceU for this entry's files; it stays empty when init returns early,
        /// and then FaceUPlay does nothing.
        /// </summary>
        private string faceUID = string.Empty;
        private bool existPath = false;

        public FaceUConfig itemConfig = null;
        public FaceU_s_TableItem faceU_s;

        public Text desc;

        public int face_count = 0;

        public FaceUUI parentUI = null;

        public bool showPrice = false;

        void Start()
        {
            GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }

        public void init()
        {
            desc.text = string.Empty;
            itemConfig = TableMgr.singleton._FaceU_Config.GetItemByID(ID);
            faceU_s = TableMgr.singleton._FaceU_s.GetItemByID(ID);

            // Without a row in _FaceU_s, the cell keeps an empty desc and faceUID stays empty, so
            // clicks cannot play it.
            if (faceU_s == null)
            {
                return;
            }
            faceUID = itemConfig.faceu;
            existPath = ResourceFaceU.faceuPathExists(faceUID);

            if (!existPath)
            {
                downLoadIcon.SetActive(true);
            }
            else
            {
                downLoadIcon.SetActive(false);
            }

            if (itemConfig.type == tab_type_permanent)
            {
                if (parentUI.CheckIsOwn(ID))
                {
                    price.text = string.Empty;
                    desc.text = todo_language_1;
                }
                else
                {
                    price.text = itemConfig.price.ToString();
                }

                if (itemConfig.source == source_from_achievement)
                {
                    price.text = string.Empty;
                    desc.text = todo_language_6;
                }
            }
            // Owned times entries show their remaining count through SetCount instead of a price.
            if (itemConfig.type == tab_type_times)
            {
                if (parentUI.CheckIsOwn(ID))
                {
                    SetCount();
                }
                else
                {
                    price.text = itemConfig.price.ToString();
                }
            }
            if (itemConfig.price == 0 && itemConfig.source != source_from_achievement)
            {
                price.text = string.Empty;
                desc.text = todo_language_8;
            }
            if (itemConfig.vip)
            {
                desc.text = todo_language_4;
                price.text = string.Empty;
            }

            // zuan is shown only for a paid, non-vip, non-achievement entry that the player does
            // not own.
            if (itemConfig.vip || itemConfig.source == source_from_achievement || itemConfig.price == 0)
            {
                zuan.SetActive(false);
            }
            else
            {
                if (parentUI.CheckIsOwn(ID))
                {
                    zuan.SetActive(false);
                }
                else
                {
                    zuan.SetActive(true);
                }
            }

            SetIcon();

            // If this entry is already the active effect, the cell claims FaceUCore.temp only when
            // no cell holds it. It then shows the selected look, overriding the price text.
            if (FaceUCore.config != null && FaceUCore.config.id == ID)
            {
                if (FaceUCore.temp == null)
                {
                    FaceUCore.temp = this;
                }

                desc.text = todo_language_2;
                price.text = string.Empty;
                selectImage.SetActive(true);
            }
            else
            {
                selectImage.SetActive(false);
            }
        }

        public void SetIcon()
        {
            // Loads the entry's icon from its config into the RawImage.
            resources.LoadImage(icon, itemConfig.icon, string.Empty);
        }
        public void OnFaceUClick()
        {
            // Set first so that parentUI.buy, reached below, acts on this cell.
            parentUI.curChoiceItem = this;
            if (parentUI.faceUmode == FaceUMode.PREVIEW)
            {
                // The preview hides the buy controls for free entries, vip entries, and paid
                // permanent entries with a buyInfo count of at least 1. Any other entry shows its
                // price and the buy button, including a times entry the player already owns.
                if (itemConfig.price == 0 || itemConfig.vip || (parentUI.buyInfo.ContainsKey(ID) && parentUI.buyInfo[ID] >= 1 && itemConfig.type == tab_type_permanent && itemConfig.price != 0))
                {
                    parentUI.preview_zuan.SetActive(false);
                    parentUI.preview_price.text = string.Empty;
                    parentUI.previewbuy.SetActive(false);
                }
                else
                {
                    parentUI.preview_zuan.SetActive(true);
                    parentUI.preview_price.gameObject.SetActive(true);
                    parentUI.previewbuy.SetActive(true);
                    parentUI.preview_price.text = itemConfig.price.ToString();
                }
                FaceUPlay();

            }
            else
            {
                if (itemConfig.vip)
                {
                    if (Player.Me.IsVip)
                    {
                        FaceUPlay();
                    }
                    else
                    {
                        Singleton<TipMgr>.singleton.ShowItem(todo_language_5);
                    }
                }
                else
                {
                    // Owned or free entries play. An unowned paid entry stops the effect if it is
                    // running and otherwise starts a purchase. An unowned achievement entry does
                    // nothing on click.
                    if (parentUI.CheckIsOwn(ID) || itemConfig.price == 0)
                    {
                        FaceUPlay();
                    }
                    else if (!itemConfig.vip && itemConfig.source != source_from_achievement)    //这种说明还没有购买 
                    {
                        if (IsUsing())
                        {
                            ResetCurShow();
                        }
                        else
                        {
                            parentUI.buy();
                        }
                    }
                }
            }
        }

        public bool IsUsing()
        {
            // True when the shared active config is this cell's entry.
            if (FaceUCore.config != null && FaceUCore.config.id == ID)
            {
                return true;
            }
            return false;
        }
        public void ResetCurShow()
        {
            // config is cleared before init runs, because init would otherwise see this entry as
            // active and reselect the cell.
            this.selectImage.SetActive(false);
            FaceUCore.FaceUStop();
            FaceUCore.temp = null;
            FaceUCore.config = null;
            init();
        }
        public void FaceUPlay()
        {
            // Returns while a download for this faceUID is in flight, so repeated clicks do not
            // start more requests.
            if (string.IsNullOrEmpty(faceUID) || ResourceFaceU.getDownloadState(faceUID) == true)
            {
                return;
            }
            // Checked again because a download may have finished since init ran.
            existPath = ResourceFaceU.faceuPathExists(faceUID);

            if (existPath)
            {
                faceUShow();
            }
            else
            {
                downLoad(faceUID);
            }
        }
        public void SetCount()
        {
            // For the active entry, only zuan is hidden and the price text is left as it is.
            if (FaceUCore.config != null && FaceUCore.config.id == ID)
            {
                zuan.SetActive(false);
                return;
            }
            // Reads the count without a key check, so the caller must make sure ID is in buyInfo.
            // A count of 3 shows "X 3"; when use brings it down to 0, the price and zuan come
            // back.
            int count = parentUI.buyInfo[ID];
            if (count == 0)
            {
                price.text = itemConfig.price.ToString();
                zuan.SetActive(true);
            }
            else
            {
                price.text = "X " + count.ToString();
                zuan.SetActive(false);
            }
        }
        public void BuySuccessRefresh()
        {
            // Called by FaceUUI.buy after buyInfo has been replaced with the server's map, so
            // SetCount sees the new count.
            if (itemConfig.type == tab_type_permanent)
            {
                price.text = string.Empty;
                desc.text = todo_language_1;

                parentUI.previewbuy.SetActive(false);
                parentUI.preview_zuan.SetActive(false);
                parentUI.preview_price.text = string.Empty;
            }
            if (itemConfig.type == tab_type_times)
            {
                SetCount();
            }
            if (itemConfig.vip)
            {
                this.price.text = string.Empty;
                this.desc.text = todo_language_4;
            }
            // zuan is hidden on every path after a purchase.
            zuan.SetActive(false);
        }

        /// <summary>
        /// 这种是下载完成之后的播放
        /// </summary>
        public void faceUShow()
        {
            // Clicking the active entry turns it off instead of playing it again.
            if (IsUsing())
            {
                ResetCurShow();
                return;
            }
            // The new config is set before the previous cell re-inits, so that cell no longer
            // matches the active ID and drops its selected look; this cell then takes over temp.
            FaceUCore.config = itemConfig;
            if (FaceUCore.temp != null)
            {
                FaceUCore.temp.init();
            }
            FaceUCore.temp = this;

            // Uses the same callback as downLoad, which clears the download flag and hides the
            // loading icon.
            ResourceFaceU.faceuPathWithFaceID(faceUID, OnFaceUDownloadOK);

            price.text = string.Empty;
            desc.text = todo_language_2;
            selectImage.SetActive(true);
            zuan.SetActive(false);

            if (parentUI.faceUmode == FaceUMode.FIGHT)
            {
                // In a fight the server is told which entry is used. On a true reply, a times
                // entry loses one local use and its count text is refreshed.
                Player.Me.SendR("UseFaceU", ID).OnResult += delegate (object obj)
                {
                    // The reply can arrive after the cell or view is destroyed; Unity's == reports
                    // destroyed objects as null.
                    if (this == null || parentUI == null || !(obj is bool) || !(bool)obj)
                    {
                        return;
                    }
                    if (itemConfig.type == FaceUItem.tab_type_times)
                    {
                        parentUI.buyInfo[ID]--;
                        SetCount();
                    }
                };
            }

            // Playback starts only after the shared state and cell visuals have been updated.
            FaceUCore.FaceUPlay(itemConfig);
        }

        public void OnFaceUBeautyClick()
        {

        }

        public void downLoad(string FaceU_ID)
        {
            // The flag is set before the request, so FaceUPlay ignores this entry until the
            // callback clears it.
            downLoadIcon.SetActive(false);
            loadingIcon.SetActive(true);

            ResourceFaceU.setDownloadState(FaceU_ID, true);
            ResourceFaceU.faceuPathWithFaceID(FaceU_ID, OnFaceUDownloadOK);
        }

        /// <summary>
        /// 下载回调
        /// </summary>
        /// <param name="res"></param>
        public void OnFaceUDownloadOK(bool res)
        {
            // Guards against a callback that arrives after the cell has been destroyed.
            if (this == null)
            {
                return;
            }

            if (!res)
            {
                Singleton<TipMgr>.singleton.ShowItem(todo_language_7);
            }
            ResourceFaceU.setDownloadState(faceUID, false);
            if (loadingIcon)
            {
                loadingIcon.SetActive(false);
            }
        }

        void Update()
        {

        }
    }
}
