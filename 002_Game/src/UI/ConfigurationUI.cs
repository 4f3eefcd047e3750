/*
 * Runs the player profile and customization screen. Start fills the profile fields from Player.Me
 * and wires the five category buttons. A category click slides in a side panel, and ReqList asks
 * the server which items of that category the player owns. GetList builds a sorted list for that
 * category from the avatar table and caches it in m_dicData. The scroller then calls addOnePage to
 * bind pooled rows to m_listCur. Clicking a row selects it, buys it or applies it, and applying
 * starts a short preview coroutine; OnEvent keeps the labels and the settings panel in step with
 * broadcast changes.
 */
using System;
using System.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;        //提供MonoBehaviour
using UnityEngine.UI;          //使用ui命名空间
using UnityEngine.Events;
using Game.Messages;
using Game.Data;
using Game.Battles.Datas;
using DG.Tweening;

namespace Game.UI
{
    public class ConfigurationUI : View
    {
        // Unity中的按钮--------------------------------//
        public UGUIButton m_btnHeadFrame;
        public UGUIButton m_btnEnterEffect;
        public UGUIButton m_btnBubble;
        public UGUIButton m_btnMicrophone;
        public UGUIButton m_btnHomePage;
        public UGUIButton m_btnClose;
        public UGUIButton m_btnSetting;
        //数据存储的Image------------------------------//
        public RawImage m_imaHeadFrame;
        public RawImage m_imaEnterEffect;
        public RawImage m_imaBubble;
        public RawImage m_imaMicrophone;
        public RawImage m_imaHomePage;
        public Text m_texAge;
        public RawImage m_imaSex;
        public RawImage m_rawHead;
        public RawImage m_rawHeadFrame;
        public Text m_texName;
        public Image m_imaVip;
        public Text m_texAddress;
        public Text m_texSignature;
        public Text m_texLevel;
        public Transform m_tranItem;
        //滚动
        public ScrollRect scroll;
        /// <summary>
        /// Side panel holding the item list; it tweens between v3in (shown) and v3out (hidden) and
        /// is deactivated once the slide-out finishes.
        /// </summary>
        public RectTransform m_rtSide;//侧边栏
        [HideInInspector]
        public GameObject m_objCurChoose;//当前
        [HideInInspector]
        public GameObject m_objlastChoose;//上个
        public UGUIButton m_btnSidebg;
        public SettingUI m_objSetting;
        public Text m_texRedNum;
        public Image m_imaTempMic;
        public Image m_imaTempFrame;
        public Image m_imaTempPaopao;
        public Transform m_transTempEnterRoom;
        public Transform m_transTempHomePage;
        private ScrollRectControl scrollRect;//滚动器

        /// <summary>
        /// ConfigurationUIItem components of the scroller's pooled objects, indexed like
        /// scrollRect.goList; addOnePage appends entries as higher indexes are first reached.
        /// </summary>
        private List<ConfigurationUIItem> m_listItem = new List<ConfigurationUIItem>();
        //数据------------------------------------------//
        private List<CSettingItem> m_listCur = new List<CSettingItem>();
        /// <summary>
        /// Per-category cache keyed by (int)GameItemType. It is filled once per category by GetList
        /// and emptied only by CloseOnClick, so later server replies do not refresh ownership of a
        /// cached category; purchases set flat on the cached item itself.
        /// </summary>
        private Dictionary<int, List<CSettingItem>> m_dicData = new Dictionary<int, List<CSettingItem>>();
        private LoadHandel load_hand;
        private bool isShowSetting;
        /// <summary>
        /// Category chosen last; replies to ReqList whose category no longer matches are dropped.
        /// </summary>
        private GameItemType eCurChooseType = GameItemType.HeadFrame;
        /// <summary>
        /// True while the panel is open and the category icons have played "Out"; it stops
        /// switching categories from replaying those animations, and Out clears it.
        /// </summary>
        private bool In;
        /*公共参数---------------------------------------*/
        [HideInInspector]
        public CSettingItem m_last;//上个item
        [HideInInspector]
        public CSettingItem m_Cur;//当前item

        //侧边的左右滑动
        private Vector3 v3in = new Vector3(390, 0, 0);
        private Vector3 v3out = new Vector3(690, 0, 0);

        #region 预览
        public float SwitchTime;//自动切换时间
        private bool isRunHeadFrame;
        private bool isRunJoinEff;
        private bool isRunPaopao;
        private bool isRunMic;
        private bool isRunRoleFrame;
        /// <summary>
        /// How long a preview image stays fully visible before its fade; AutoSwitch also waits
        /// imageStayTime + fadeTime (4 + 1 = 5 seconds) between previews.
        /// </summary>
        private float imageStayTime = 4f;//显示预览4秒
        private float fadeTime = 1f;//淡出时间1秒
        #endregion

        /// <summary>
        /// Read from Player.Me on every access, so these always reflect the latest player data, not
        /// a copy taken when the view opened.
        /// </summary>
        public PlayerInfo base_info { get { return Player.Me.data.baseInfo; } }
        public CustomizationData custom_info { get { return Player.Me.data.customizationdata; } }

        /// <summary>
        /// When val is non-null it must be a boxed bool, or the cast throws; Start reads the flag
        /// to show the settings panel and run SettingOnClick.
        /// </summary>
        protected override void CreateImp(object val)
        {
            //所有的view直接创建的地方
            if (val != null)
            {
                isShowSetting = (bool)val;
            }
        }
        // Use this for initialization
        void Start()
        {
            // UGUI 按钮设置事件-------------------------//
            m_btnHeadFrame.SetClickCallBack(HeadFrameOnClick);
            m_btnEnterEffect.SetClickCallBack(EnterEffectOnClick);
            m_btnBubble.SetClickCallBack(BubbleOnClick);
            m_btnMicrophone.SetClickCallBack(MicrophoneOnClick);
            m_btnHomePage.SetClickCallBack(HomePageOnClick);
            m_btnClose.SetClickCallBack(CloseOnClick);
            m_btnSidebg.SetClickCallBack(SideBgOnClick);
            m_btnSetting.SetClickCallBack(SettingOnClick);
            // Every selection marker starts hidden, so none shows as selected until a category is
            // clicked.
            m_btnHeadFrame.transform.FindChild("xuanzhong").gameObject.SetActive(false);
            m_btnEnterEffect.transform.FindChild("xuanzhong").gameObject.SetActive(false);
            m_btnBubble.transform.FindChild("xuanzhong").gameObject.SetActive(false);
            m_btnMicrophone.transform.FindChild("xuanzhong").gameObject.SetActive(false);
            m_btnHomePage.transform.FindChild("xuanzhong").gameObject.SetActive(false);

            // The customization icons are first drawn from the ids saved in the player data; the
            // matching broadcast events redraw them later.
            SetFrame(base_info.frame_id);
            SetRoomId(custom_info.m_nEnterRoomEffectId);
            SetPaopao(custom_info.m_nPapawId);
            SetMic(custom_info.m_nMicrophoneId);
            SetHomePage(custom_info.m_nHomePageId);

            // The scroller is built around the hidden template m_tranItem with addOnePage as its
            // page filler; it must exist before any ReqList reply reaches setItemNum.
            scrollRect = ScrollerManager.Ins.createScroll(scroll, m_tranItem.gameObject, addOnePage);

            //个人信息--------------------------------//
            m_texAge.text = custom_info.m_nAge.ToString();
            SetSexFunf(custom_info.m_nSex);
            //显示用户名字
            m_texName.text = base_info.name;
            //隐藏VIP图标
            m_imaVip.gameObject.SetActive(false);
            //地址
            int _addressid;
            int.TryParse(base_info.m_sAddress, out _addressid);
            //签名
            m_texSignature.text = custom_info.m_sDeclaration;
            //等级
            m_texLevel.text = Singleton<ClientString>.singleton.GetClientString(60015) + base_info.level;
            // The template row stays hidden, so only the scroller's clones are visible.
            m_tranItem.gameObject.SetActive(false);

            m_rtSide.gameObject.SetActive(false);
            m_objSetting.m_objChooseHeadIcon.SetActive(false);
            m_objSetting.m_objPicker.SetActive(false);

            //设置头像
            Resource360StoreHelper.GetIconTexure(resources, m_rawHead, base_info.icon_id, base_info.customIcon);
            //地址
            int _id;
            // A failed parse leaves _id at 0, and the province name is looked up with that id.
            int.TryParse(base_info.m_sAddress, out _id);
            m_texAddress.text = TableMgr.singleton._Address_Table.getProvinceName(_id);
            m_texRedNum.text = Player.Me.data.red_money.ToString();
            m_btnSidebg.gameObject.SetActive(false);

            // The settings panel starts hidden unless CreateImp passed true.
            m_objSetting.gameObject.SetActive(isShowSetting);

            //关闭临时HomePage
            m_transTempHomePage.gameObject.SetActive(false);
            if (isShowSetting)
            {
                SettingOnClick();
            }
        }

        /// <summary>
        /// Each event updates this view and mirrors the value into the matching SettingUI field.
        /// The Event_Set* cases that call SetSexFunf, SetFrame and the like cast obj to int, so
        /// their senders must box an int.
        /// </summary>
        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            switch (sevent)
            {
                case "OnChangeIcon":
                    // Reloads the head icon from the player data, then copies the texture to the
                    // settings panel.
                    Resource360StoreHelper.GetIconTexure(resources, m_rawHead,
                        Player.Me.data.baseInfo.icon_id, Player.Me.data.baseInfo.customIcon);
                    //同步设置头像
                    m_objSetting.m_rawHeadIcon.texture = m_rawHead.texture;
                    break;
                case "UpdatePlayerName":
                    // The name is passed through StringHelper.ComputNameAndCook before it is shown
                    // here and again before it is copied into the settings input.
                    m_texName.text = StringHelper.ComputNameAndCook(base_info.name);
                    m_objSetting.m_inputName.text = StringHelper.ComputNameAndCook(m_texName.text);
                    break;
                case "Event_SetAge":
                    m_texAge.text = obj.ToString();
                    m_objSetting.m_inputBrith.text = m_texAge.text;
                    break;
                case "Event_SetSign":
                    m_texSignature.text = obj.ToString();
                    m_objSetting.m_inputSign.text = m_texSignature.text;
                    break;
                case "Event_SetSex":
                    SetSexFunf((int)obj);
                    break;
                case "Event_SetHeadFream":
                    SetFrame((int)obj);
                    break;
                case "Event_SetJoinEff":
                    SetRoomId((int)obj);
                    break;
                case "Event_SetPaopao":
                    SetPaopao((int)obj);
                    break;
                case "Event_SetMic":
                    SetMic((int)obj);
                    break;
                case "Event_SetRoleFrame":
                    SetHomePage((int)obj);
                    break;
                case "Event_SetAddress":
                    int id;
                    int.TryParse(obj.ToString(), out id);
                    // Failed parses use id 0, and an empty province name is replaced by a fixed
                    // placeholder text.
                    m_texAddress.text = TableMgr.singleton._Address_Table.getProvinceName(id);
                    if (string.IsNullOrEmpty(m_texAddress.text))
                    {
                        m_texAddress.text = "未知";
                    }
                    break;
                // Ignores a null, non-byte[] or empty payload. Any loading handle that is still
                // open is closed first, so only one is shown while the image is stored.
                case "ImageScreenShot":
                    byte[] imagedata = obj as byte[];
                    if (imagedata != null && imagedata.Length > 0)
                    {
                        if (load_hand != null)
                        {
                            load_hand.Close();
                            load_hand = null;
                        }
                        load_hand = Singleton<LoadingUIMgr>.singleton.Open();
                        // On return the loading handle is closed. On success the stored path is
                        // sent with SetIcon, and its result saves the path as customIcon and
                        // broadcasts OnChangeIcon, which this view handles to reload the head.
                        Resource360StoreHelper.SetDate(m_rawHead, imagedata, (ret, path) =>
                            {
                                //服务器路径----------
                                var tmp_path = path;
                                if (load_hand != null)
                                {
                                    load_hand.Close();
                                }
                                load_hand = null;
                                if (ret)
                                {
                                    Player.Me.SendR("SetIcon", -1, tmp_path).OnResult += (ret_v) =>
                                    {
                                        Player.Me.baseInfo.customIcon = tmp_path;
                                        Singleton<UIMgr>.singleton.BoradCast("OnChangeIcon", null); Player.Me.UpdateChatInfo();
                                    };
                                }
                                else
                                {
                                    // Storing the image failed, so a message box is opened instead
                                    // of sending SetIcon.
                                    Singleton<MessageBoxMgr>.singleton.Open(new MessgeBoxRequest(22, false));
                                }
                            });
                    }
                    break;
            }
        }

        #region 按钮点击
        /// <summary>
        /// Each category handler must set m_objCurChoose before ChangeState, because ChangeState
        /// activates it and compares it with the marker of the open category.
        /// </summary>
        void HeadFrameOnClick()
        {
            m_objCurChoose = m_btnHeadFrame.transform.FindChild("xuanzhong").gameObject;
            ChangeState(GameItemType.HeadFrame);
        }
        void EnterEffectOnClick()
        {
            m_objCurChoose = m_btnEnterEffect.transform.FindChild("xuanzhong").gameObject;
            ChangeState(GameItemType.JoinEff);
        }
        void BubbleOnClick()
        {
            m_objCurChoose = m_btnBubble.transform.FindChild("xuanzhong").gameObject;
            ChangeState(GameItemType.Paopao);
        }
        void MicrophoneOnClick()
        {
            m_objCurChoose = m_btnMicrophone.transform.FindChild("xuanzhong").gameObject;
            ChangeState(GameItemType.Mic);
        }
        void HomePageOnClick()
        {
            m_objCurChoose = m_btnHomePage.transform.FindChild("xuanzhong").gameObject;
            ChangeState(GameItemType.RoleFrame);
        }
        /// <summary>
        /// Clearing the cache makes the next opening rebuild every category from the table and
        /// fresh server ownership data.
        /// </summary>
        void CloseOnClick()
        {
            /***清除***/
            m_dicData.Clear();
            Singleton<UIMgr>.singleton.Close("configurationUI");

        }
        /// <summary>
        /// Started by name so that ChangeState can cancel it with StopCoroutine("Out") when a
        /// category is opened again during the slide-out.
        /// </summary>
        void SideBgOnClick()
        {
            StartCoroutine("Out");
        }
        // 设置界面
        void SettingOnClick()
        {
            // When the player's nAge global data is zero or less, OpenCustomUI is sent before the
            // settings panel is shown.
            if (Player.Me.GetGlobalData(ePlayerGlobalData.nAge) <= 0)
            {
                Player.Me.Send("OpenCustomUI");
            }
            m_objSetting.gameObject.SetActive(true);
        }
        #endregion

        #region Icon
        /// <summary>
        /// Hides the open marker and clears both marker fields, then slides the panel out and plays
        /// the closing animations. After 0.5 seconds, the tween's length, it deactivates the panel
        /// and the background button.
        /// </summary>
        IEnumerator Out()
        {
            if (m_objlastChoose != null)
            {
                m_objlastChoose.SetActive(false);
            }
            m_objCurChoose = null;
            m_objlastChoose = null;
            m_rtSide.DOLocalMove(v3out, 0.5f, false);
            m_texRedNum.transform.parent.gameObject.GetComponent<Animation>().Play("zuanOut");
            m_btnHeadFrame.transform.FindChild("touxiangkuang/touxiangkuang").gameObject.GetComponent<Animation>().Play("In");
            m_btnEnterEffect.transform.FindChild("touxiangkuang/touxiangkuang").gameObject.GetComponent<Animation>().Play("In");
            m_btnBubble.transform.FindChild("touxiangkuang/touxiangkuang").gameObject.GetComponent<Animation>().Play("In");
            m_btnMicrophone.transform.FindChild("touxiangkuang/touxiangkuang").gameObject.GetComponent<Animation>().Play("In");
            m_btnHomePage.transform.FindChild("touxiangkuang/touxiangkuang").gameObject.GetComponent<Animation>().Play("In");
            In = false;

            yield return new WaitForSeconds(0.5f);
            m_rtSide.gameObject.SetActive(false);
            m_btnSidebg.gameObject.SetActive(false);
        }
        /// <summary>
        /// Clicking the open category again closes the panel. For example, clicking Bubble opens it
        /// with m_objlastChoose set to Bubble's marker, and a second Bubble click finds both fields
        /// equal and calls SideBgOnClick.
        /// </summary>
        void ChangeState(GameItemType type)
        {
            if (m_objlastChoose != null && m_objCurChoose == m_objlastChoose)
            {
                SideBgOnClick();
                return;
            }

            // A pending Out is cancelled and the running tween killed, so a fast reopen is not
            // deactivated by an earlier slide-out.
            StopCoroutine("Out");
            m_rtSide.DOKill();
            m_rtSide.DOLocalMove(v3in, 0.5f, false);
            m_rtSide.gameObject.SetActive(true);
            m_btnSidebg.gameObject.SetActive(true);

            Transform HeadFrame = m_btnHeadFrame.transform.FindChild("touxiangkuang/touxiangkuang");
            Transform EnterEffect = m_btnEnterEffect.transform.FindChild("touxiangkuang/touxiangkuang");
            Transform Bubble = m_btnBubble.transform.FindChild("touxiangkuang/touxiangkuang");
            Transform Microphone = m_btnMicrophone.transform.FindChild("touxiangkuang/touxiangkuang");
            Transform HomePage = m_btnHomePage.transform.FindChild("touxiangkuang/touxiangkuang");
            // All five icons are reset to unmirrored first, so only the chosen category ends up
            // flipped.
            FlipOver(false, HeadFrame);
            FlipOver(false, EnterEffect);
            FlipOver(false, Bubble);
            FlipOver(false, Microphone);
            FlipOver(false, HomePage);
            if (type == GameItemType.HeadFrame)
            {
                FlipOver(true, HeadFrame);
            }
            else if (type == GameItemType.JoinEff)
            {
                FlipOver(true, EnterEffect);
            }
            else if (type == GameItemType.Paopao)
            {
                FlipOver(true, Bubble);
            }
            else if (type == GameItemType.Mic)
            {
                FlipOver(true, Microphone);
            }
            else if (type == GameItemType.RoleFrame)
            {
                FlipOver(true, HomePage);
            }
            if (!In)
            {
                In = true;
                m_texRedNum.transform.parent.gameObject.GetComponent<Animation>().Play("zuanIn");
                HeadFrame.gameObject.GetComponent<Animation>().Play("Out");
                EnterEffect.gameObject.GetComponent<Animation>().Play("Out");
                Bubble.gameObject.GetComponent<Animation>().Play("Out");
                Microphone.gameObject.GetComponent<Animation>().Play("Out");
                HomePage.gameObject.GetComponent<Animation>().Play("Out");
            }

            // The previous marker is hidden before the new one is shown; the new one then becomes
            // the open marker that a repeated click is compared with.
            if (m_objlastChoose != null)
            {
                m_objlastChoose.SetActive(false);
            }
            m_objCurChoose.SetActive(true);
            m_objlastChoose = m_objCurChoose;
            //当前类型
            eCurChooseType = type;
            //滚动加载
            ReqList();
        }
        /// <summary>
        /// A true flat mirrors the "Button" child horizontally by setting its x scale to -1; false
        /// restores the scale to (1, 1, 1).
        /// </summary>
        public void FlipOver(bool flat, Transform tran)
        {
            if (flat)
                tran.FindChild("Button").localScale = new Vector3(-1f, 1f, 1f);
            else
                tran.FindChild("Button").localScale = Vector3.one;
        }
        public void ReqList()
        {
            ReqList(ResList);
        }
        /// <summary>
        /// The category is captured when the request is sent, and the reply is dropped if the user
        /// has switched since. For example, clicking HeadFrame then Mic before the first reply
        /// arrives means the HeadFrame reply finds eCurChooseType equal to Mic and is ignored.
        /// </summary>
        void ReqList(Action<Dictionary<int, int>> action)
        {
            var reqType = eCurChooseType;
            var call = Player.Me.SendR("GetPlayerCustomData", reqType);
            call.OnResult = (obj) =>
            {
                if (reqType != eCurChooseType) return;
                // The reply is cast to Dictionary<int, int>, and GetList uses only its keys, as
                // ids of owned items.
                Dictionary<int, int> dic = (Dictionary<int, int>)obj;
                action(dic);
            };
        }
        /// <summary>
        /// Replaces the open list and resets the scroller to its count; the scroller then asks
        /// addOnePage to fill the visible rows.
        /// </summary>
        void ResList(Dictionary<int, int> dic)
        {
            //当前数据
            m_listCur = GetList(eCurChooseType, dic);
            //滚动器创建
            scrollRect.setItemNum(10, m_listCur.Count);
        }
        /// <summary>
        /// A cached category is returned as it is and dic is ignored. Otherwise every avatar table
        /// row of this type becomes a CSettingItem, and flat is set to 1 when the id is among the
        /// owned keys, or when it is the vip frame and the player is a vip.
        /// </summary>
        List<CSettingItem> GetList(GameItemType type, Dictionary<int, int> dic)
        {
            List<CSettingItem> _list;
            if (m_dicData.TryGetValue((int)type, out _list))
            {
                return _list;
            }
            _list = new List<CSettingItem>();
            foreach (var item in TableMgr.singleton._Avatar_Table.getEnumeratorT())
            {
                if ((int)type == item.type)
                {
                    CSettingItem _item = new CSettingItem();
                    _item.id = item.id;
                    _item.name = TableMgr.singleton._Avatar_s_Table.GetItemByID(_item.id).name;
                    _item.rare = item.rare;
                    _item.weight = item.weight;
                    _item.red_money = item.red_money;
                    _item.price = item.price;
                    _item.path = item.path;
                    _item.icon = item.icon;
                    _item.type = item.type;
                    _item.configurationUI = this;
                    if (dic.ContainsKey(item.id) || (item.id == TableMgr.singleton.values.vip_frame && Player.Me.IsVip))
                    {
                        _item.flat = 1;
                    }
                    else
                    {
                        _item.flat = 0;
                    }
                    // The key sorts ascending: owned items first, then lower rarity, then higher
                    // weight. For example, owned with rare 2 and weight 5 gives -1000 + 200 - 5 =
                    // -805, and the same item unowned gives 195. The rarity grouping holds only
                    // while weights within a rarity differ by less than 100.
                    _item.sort = -_item.flat * 1000 + _item.rare * 100 - item.weight;
                    _list.Add(_item);
                }
            }
            _list = bubbleSoft(_list);
            m_dicData.Add((int)type, _list);
            return _list;
        }
        //分页
        void addOnePage(int startIndex, int count)
        {
            // Fills the indexes from startIndex to startIndex + count - 1. scrollRect.goList and
            // m_listCur must both have entries at each of these indexes.
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (i >= m_listItem.Count)
                {
                    m_listItem.Add(scrollRect.goList[i].GetComponent<ConfigurationUIItem>());
                }
                GameObject go = scrollRect.goList[i];

                m_listItem[i] = go.GetComponent<ConfigurationUIItem>();
                // Sibling order follows list order, offset by one.
                go.transform.SetSiblingIndex(i + 1);
                m_listItem[i].SetData(m_listCur[i], ItemOnClick);
                go.SetActive(true);
            }
        }
        /***点击itemItem***/
        void ItemOnClick(CSettingItem item)
        {
            // Locked rows are never highlighted, but the vip, unavailable and purchase checks
            // below still run for them.
            if (!item.itemUI.isShowLock)
            {
                //设置之前的状态
                if (m_last != null)
                {
                    m_last.itemUI.SetChoose(false);
                }
                //选择
                m_Cur = item;
                item.itemUI.SetChoose(true);
                m_last = m_Cur;
            }
            // The vip frame is applied only for vip players; other players get a message box and
            // nothing is bought.
            if (item.id == TableMgr.singleton.values.vip_frame)
            {
                //不是贵族
                if (!Player.Me.IsVip)
                {
                    //提示购买
                    Singleton<MessageBoxMgr>.singleton.ShowReplaceMsgBox(56, false);
                    return;
                }
                SetItem(item);
                return;
            }
            if (item.flat == 0)
            {
                // A price of -1 means the item cannot be bought. The message shows the title of
                // the _Achieve_s_Table row whose id equals item.red_money, or an empty string when
                // there is no such row.
                if (item.price == -1)
                {
                    //不可购买状态
                    var task = TableMgr.singleton._Achieve_s_Table.GetItemByID(item.red_money);
                    string str = String.Empty;
                    if (task != null)
                    {
                        str = task.title;
                    }
                    Singleton<MessageBoxMgr>.singleton.ShowReplaceMsgBox(55, false, str);
                    return;
                }
                // The purchase is sent only when the confirmation box reports OK.
                var messgeInfo = Singleton<MessageBoxMgr>.singleton.ShowReplaceMsgBox(52, true, item.price);
                messgeInfo.ReplaceParams(item.price);
                messgeInfo.MessageBoxEvent += (MessgeBoxRequest.eEvent _Event) =>
                {
                    if (_Event != MessgeBoxRequest.eEvent.eEventOK) return;
                    // flat is checked again, so confirming an item that an earlier confirmation
                    // already bought sends nothing.
                    if (item.flat != 0)
                    {
                        return;
                    }
                    Player.Me.SendR("BuyCustomizationItem", item.id).OnResult = obj =>
                    {
                        ByItemRetResult _result = (ByItemRetResult)obj;
                        if (_result == ByItemRetResult.RetResult_Error ||
                            _result == ByItemRetResult.RetResult_BagFull)
                        {
                            Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60000));
                        }
                        else if (_result == ByItemRetResult.RetResult_MoneyNotEnough)
                        {
                            Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60101));
                        }
                        else
                        {
                            //购买成功后可使用
                            Debug.Log("购买成功:" + obj + "   id:" + item.id);
                            // On success the red money label is refreshed, the row is marked new
                            // and unlocked, flat becomes 1 in the cached list, and the item is
                            // applied at once.
                            item.configurationUI.m_texRedNum.text = Player.Me.data.red_money.ToString();
                            item.itemUI.m_objNew.SetActive(true);
                            item.flat = 1;
                            item.itemUI.m_objLock.SetActive(false);
                            SetItem(item);
                        }
                    };
                };
            }
            //已购置
            else
            {
                SetItem(item);
            }
        }
        #endregion

        #region 设置
        /// <summary>
        /// Saves the item under the open category; SetItemFinish runs when SettingModel calls it
        /// back.
        /// </summary>
        void SetItem(CSettingItem item)
        {
            CSingleton<SettingModel>.Instance.SetCustomizationData(eCurChooseType, item.id, SetItemFinish, item.type);
        }
        void SetItemFinish(object[] objs)
        {
            // objs[0] must be a boxed int category, which picks the preview to play; a null or
            // empty array shows no preview.
            if (objs != null && objs.Length > 0)
            {
                int type = (int)objs[0];
                StartCoroutine(ShowCustom((GameItemType)type));
            }
        }
        public void SetSexFunf(int sex)
        {
            // Only the value 1 shows the first image and label; any other value, including 0,
            // shows the second.
            if (sex == 1)
            {
                resources.LoadImage(m_imaSex, "Image/Sex/boy");
                m_objSetting.m_texSex.text = "男";
            }
            else
            {
                resources.LoadImage(m_imaSex, "Image/Sex/girl");
                m_objSetting.m_texSex.text = "女";
            }
        }
        public void SetFrame(int id)
        {
            // An id missing from the avatar table leaves the previous icons in place; the
            // temporary preview image is updated together with the profile icon.
            Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);
            if (item != null)
            {
                resources.LoadImage(m_imaHeadFrame, item.icon);
                resources.LoadImage(m_imaTempFrame, item.icon);

            }
        }
        public void SetRoomId(int id)
        {
            if (m_imaEnterEffect != null)
            {
                Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);
                if (item != null)
                {
                    resources.LoadImage(m_imaEnterEffect, item.icon);
                    // Clears any enter-room effect instance left over from an earlier preview.
                    if (m_transTempEnterRoom != null)
                    {
                        DestroyTrans(m_transTempEnterRoom);
                    }
                }
            }
        }
        public void SetPaopao(int id)
        {
            Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);
            if (item != null)
            {
                resources.LoadImage(m_imaBubble, item.icon);
                resources.LoadImage(m_imaTempPaopao, item.icon);
            }
        }
        public void SetMic(int id)
        {
            Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);
            if (item != null)
            {
                resources.LoadImage(m_imaMicrophone, item.icon);
                resources.LoadImage(m_imaTempMic, item.icon);

            }
        }
        public void SetHomePage(int id)
        {
            Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(id);
            if (item != null)
            {
                resources.LoadImage(m_imaHomePage, item.icon);
                // The previous home page instance is always removed, and a new one is made from
                // item.path only for items with a nonzero rarity.
                DestroyTrans(m_transTempHomePage);
                if (item.rare != 0)
                {
                    AddGameInstance(item.path, m_transTempHomePage);
                }
            }
        }
        /// <summary>
        /// Sorts in place by ascending sort and returns the same list. Each pass sweeps from the
        /// end toward the start, carrying the smallest remaining key forward. Loops stop after a
        /// pass with no swaps, and equal keys keep their order because only a strict less-than
        /// swaps.
        /// </summary>
        public List<CSettingItem> bubbleSoft(List<CSettingItem> arr)
        {
            bool loop = true;
            CSettingItem temp;
            for (int i = 0; i < arr.Count - 1 && loop; i++)
            {
                loop = false;
                for (int j = arr.Count - 1; j > 0; j--)
                {
                    if (arr[j].sort < arr[j - 1].sort)
                    {
                        loop = true;
                        temp = arr[j - 1];
                        arr[j - 1] = arr[j];
                        arr[j] = temp;
                    }
                }
            }
            return arr;
        }

        /// <summary>
        /// Creates the enter-room effect under m_transTempEnterRoom only for items with rarity
        /// above 0. When the object has a TextItem, it is given the player-info-UI position type
        /// and this player's data.
        /// </summary>
        public void CreateItem(PlayerBattleAsyncData info)
        {
            Avatar_TableItem itemEnterRoomEffect = TableMgr.singleton._Avatar_Table.GetItemByID(info.customdata.m_nEnterRoomEffectId);
            if (itemEnterRoomEffect != null && itemEnterRoomEffect.rare > 0)
            {
                GameObject buf = resources.AddGameInstanceAsSubObject(itemEnterRoomEffect.path, m_transTempEnterRoom);
                if (buf)
                {
                    TextItem txtBuf = buf.GetComponent<TextItem>();
                    int _PosType = (int)TextItem.POST_TYPE.PLAYER_INFO_UI;

                    if (txtBuf)
                    {
                        txtBuf.SetPosType(_PosType, info);
                    }
                }
            }
        }
        /// <summary>
        /// Each preview coroutine is stopped before it is started by name, so applying the same
        /// kind again restarts its timer instead of running two. The head frame preview hides the
        /// home page container, and the role frame preview hides the temporary frame image.
        /// </summary>
        IEnumerator ShowCustom(GameItemType type)
        {
            /*其他预览*/
            if (type == GameItemType.HeadFrame)
            {
                StopCoroutine("CustomHeadIcon");
                m_transTempHomePage.gameObject.SetActive(false);
                StartCoroutine("CustomHeadIcon");
            }
            else if (type == GameItemType.JoinEff)
            {
                Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(custom_info.m_nEnterRoomEffectId);
                if (item.rare != 0)
                {
                    // Builds player data from the current base info and customization data, so
                    // CreateItem shows the effect just saved.
                    PlayerBattleAsyncData info = new PlayerBattleAsyncData();
                    info.info = Player.Me.baseInfo;
                    info.customdata = Player.Me.data.customizationdata;

                    CreateItem(info);
                }
            }
            else if (type == GameItemType.Paopao)
            {
                StopCoroutine("CustomPaopao");
                StartCoroutine("CustomPaopao");
            }
            else if (type == GameItemType.Mic)
            {
                StopCoroutine("CustomMic");
                StartCoroutine("CustomMic");
            }
            else if (type == GameItemType.RoleFrame)
            {
                //先停止之前的
                StopCoroutine("CustomRoleFrame");
                //临时头像框
                m_imaTempFrame.gameObject.SetActive(false);
                m_transTempHomePage.gameObject.SetActive(true);
                Avatar_TableItem item = TableMgr.singleton._Avatar_Table.GetItemByID(custom_info.m_nHomePageId);
                if (item.rare != 0)
                {
                    StartCoroutine("CustomRoleFrame");
                }
            }
            yield return null;
        }
        /// <summary>
        /// Alpha is reset to 1 first because an earlier preview faded it to 0. The image then stays
        /// for imageStayTime and fades over fadeTime, and stays active at zero alpha afterwards.
        /// </summary>
        IEnumerator CustomHeadIcon()
        {
            Color c = m_imaTempFrame.color;
            m_imaTempFrame.color = new Color(c.r, c.g, c.b, 1);
            m_imaTempFrame.gameObject.SetActive(true);
            yield return new WaitForSeconds(imageStayTime);
            m_imaTempFrame.DOFade(0, fadeTime);
            yield return new WaitForSeconds(fadeTime);
        }
        IEnumerator CustomPaopao()
        {
            Color c = m_imaTempPaopao.color;
            m_imaTempPaopao.color = new Color(c.r, c.g, c.b, 1);
            m_imaTempPaopao.gameObject.SetActive(true);
            yield return new WaitForSeconds(imageStayTime);
            m_imaTempPaopao.DOFade(0, fadeTime);
            yield return new WaitForSeconds(fadeTime);
        }
        /// <summary>
        /// Unlike the other previews, this one also shows the image's parent at the start and hides
        /// it when the fade ends.
        /// </summary>
        IEnumerator CustomMic()
        {
            m_imaTempMic.transform.parent.gameObject.SetActive(true);
            Color c = m_imaTempMic.color;
            m_imaTempMic.color = new Color(c.r, c.g, c.b, 1);
            m_imaTempMic.gameObject.SetActive(true);
            yield return new WaitForSeconds(imageStayTime);
            m_imaTempMic.DOFade(0, fadeTime);
            yield return new WaitForSeconds(fadeTime);
            m_imaTempMic.transform.parent.gameObject.SetActive(false);
        }
        /// <summary>
        /// Reads the first child of m_transTempHomePage, the instance SetHomePage creates for items
        /// with a nonzero rarity.
        /// </summary>
        IEnumerator CustomRoleFrame()
        {
            var tempRoleFrame = m_transTempHomePage.GetChild(0).GetComponent<Image>();
            Color c = tempRoleFrame.color;
            tempRoleFrame.color = new Color(c.r, c.g, c.b, 1);
            tempRoleFrame.gameObject.SetActive(true);
            yield return new WaitForSeconds(imageStayTime);
            m_transTempHomePage.GetChild(0).GetComponent<Image>().DOFade(0, fadeTime);
            yield return new WaitForSeconds(fadeTime);
            m_transTempHomePage.GetChild(0).GetComponent<Image>().gameObject.SetActive(false);
            //结束预览
            isRunRoleFrame = false;
        }
        /// <summary>
        /// After the first delay, head frame and role frame previews alternate forever, each
        /// followed by imageStayTime + fadeTime seconds.
        /// </summary>
        IEnumerator AutoSwitch(float time = 2)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                yield return ShowCustom(GameItemType.HeadFrame);
                yield return new WaitForSeconds(imageStayTime + fadeTime);
                yield return ShowCustom(GameItemType.RoleFrame);
                yield return new WaitForSeconds(imageStayTime + fadeTime);
            }
        }
        #endregion


        public override void Close()
        {
            // Stopping every coroutine first keeps Out and the previews from touching objects
            // after the view closes.
            this.StopAllCoroutines();
            base.Close();
        }
    }
}
