/*
 * A profile editing panel. Start copies the current name, signature, age, address and sex from the
 * linked ConfigurationUI into editable fields, then builds a grid of head icons from the table.
 * Picking an icon sends SetIcon at once. The other fields are sent only on confirm, after
 * validation, as one request per changed value; each reply updates the local player data and
 * broadcasts an event. Sex and address come from a picker popup, whose callbacks hold the choice
 * in m_nSexID and addressID until confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using Game.UI;

namespace Game.UI
{
    public class SettingUI : View
    {
        public RawImage m_rawHeadIcon;
        public UGUIButton m_btnHeadIcon;
        public InputField m_inputName;
        public InputField m_inputSign;
        public InputField m_inputBrith;
        public Button m_btnSex;
        public Text m_texSex;
        public UGUIButton m_btnConfirm;
        public UGUIButton m_btnClose;

        public GameObject m_objChooseHeadIcon;

        public ConfigurationUI configurationUI;
        public Transform m_tranParent;
        public GameObject m_objItem;

        public UGUIButton m_btnHeadClose;

        public GameObject m_objPicker;
        public UIPickerOne pickerOne;
        public Toggle m_togMen;
        public Toggle m_togWomen;

        public UGUIButton m_btnAddress;

        public UGUIButton m_btnUpload;

        public Text m_texAddress;

        /// <summary>
        /// Holds the id of the last icon picked in this panel, and stays -1 until an icon is
        /// clicked.
        /// </summary>
        private int icon_id = -1;
        /// <summary>
        /// Holds the highlighted icon so that its highlight can be cleared when another icon is
        /// picked.
        /// </summary>
        private PlayerIcon cur_icon;
        /// <summary>
        /// Holds the pending sex. It starts as the configured value, and ConfirmOnClick sends it
        /// only if it differs.
        /// </summary>
        private int m_nSexID = 0;
        /// <summary>
        /// Holds the city id picked in the picker. An empty value means no address change is sent
        /// on confirm.
        /// </summary>
        private string addressID = string.Empty;

        void Start()
        {
            m_btnHeadIcon.SetClickCallBack(HeadIconOnClick);
            m_btnConfirm.SetClickCallBack(ConfirmOnClick);
            m_btnClose.SetClickCallBack(CloseOnClick);

            m_btnHeadClose.SetClickCallBack(HeadCloseOnClick);

            m_btnAddress.SetClickCallBack(AddressOnClick);

            m_btnUpload.SetClickCallBack(UploadHeadIcon);

            m_btnSex.onClick.AddListener(SexOnClick);

            m_rawHeadIcon.texture = configurationUI.m_rawHead.texture;
            m_objChooseHeadIcon.SetActive(false);
            m_objItem.SetActive(false);

            m_inputName.text = configurationUI.m_texName.text;
            m_inputSign.text = configurationUI.m_texSignature.text;
            m_inputBrith.text = configurationUI.m_texAge.text;
            int province_id = 1;
            // When parsing fails, int.TryParse writes 0 into province_id, so the initial 1 is
            // overwritten in both cases. An empty or non-numeric address therefore looks up
            // province 0.
            int.TryParse(configurationUI.base_info.m_sAddress, out province_id);
            m_texAddress.text = TableMgr.singleton._Address_Table.getProvinceName(province_id);

            configurationUI.SetSexFunf(Player.Me.data.customizationdata.m_nSex);
            // Sets the baseline that ConfirmOnClick compares against before it sends a sex change.
            m_nSexID = configurationUI.custom_info.m_nSex;

            // Clones one item per head icon row in the table; if cloning returns null, that row is
            // skipped.
            foreach (headIcon res in TableMgr.singleton._headIcon.items)
            {
                GameObject go = resources.CreatItemAtParent(m_objItem, m_tranParent);
                if (go == null)
                {
                    continue;
                }
                go.SetActive(true);

                PlayerIcon icon = go.GetComponent<PlayerIcon>();
                // Pre-marks the icon the player is wearing, so that the first pick can clear its
                // highlight.
                if (res.id == Player.Me.baseInfo.icon_id)
                {
                    icon.Ready.SetActive(true);
                    cur_icon = icon;
                }
                else
                {
                    icon.Ready.SetActive(false);
                }
                if (icon)
                {
                    // A click moves the highlight to this icon, closes the chooser and sends
                    // SetIcon with an empty custom icon. When the reply arrives, the local icon is
                    // updated, the custom icon is cleared, OnChangeIcon is broadcast and the chat
                    // info is refreshed.
                    icon.onClick += () =>
                    {
                        if (cur_icon != null)
                        {
                            cur_icon.SetReady(false);
                            cur_icon = null;
                        }
                        cur_icon = icon;
                        icon.SetReady(true);
                        icon_id = res.id;
                        m_objChooseHeadIcon.SetActive(false);

                        Player.Me.SendR("SetIcon", icon_id, string.Empty).OnResult += (ret_v) =>
                        {
                            Player.Me.baseInfo.icon_id = icon_id;
                            Player.Me.baseInfo.customIcon = string.Empty;
                            Singleton<UIMgr>.singleton.BoradCast("OnChangeIcon", null);
                            Player.Me.UpdateChatInfo();
                        };
                    };

                    icon.SetByIcon(res.id);
                }
            }
        }


        private void HeadIconOnClick()
        {
            m_objChooseHeadIcon.SetActive(true);
        }

        private void CloseOnClick()
        {
            // Also hides the chooser, so it is not left open when the panel is shown again.
            // ConfirmOnClick reuses this method to close.
            gameObject.SetActive(false);
            m_objChooseHeadIcon.SetActive(false);
        }

        private void HeadCloseOnClick()
        {
            m_objChooseHeadIcon.SetActive(false);
        }

        /// <summary>
        /// 处理选择性别
        /// </summary>
        private void SexOnClick()
        {
            m_objPicker.SetActive(true);
            pickerOne.popSex(chooseSexFinish);
        }

        /// <summary>
        /// 选择出生地
        /// </summary>
        private void AddressOnClick()
        {
            m_objPicker.SetActive(true);
            pickerOne.popProvince(chooseFinish);
        }

        /// <summary>
        /// 上传头像
        /// </summary>
        private void UploadHeadIcon()
        {
            Singleton<UIMgr>.singleton.Open("UploadImage");
        }

        void chooseFinish(CPickerItem item)
        {
            // A province pick only opens the city picker, and the province itself is not stored.
            // The address is set only when a city is picked.
            pickerOne.popCity(item, chooseFinishCity);
        }

        void chooseFinishCity(CPickerItem item)
        {
            // A null item or text leaves both the shown address and addressID unchanged.
            if (item != null && item.text != null)
            {
                m_texAddress.text = item.text;
                addressID = item.id.ToString();
            }
        }

        void chooseSexFinish(CPickerItem item)
        {
            // Both branches show the item's text, so only the stored id depends on the pick.
            m_nSexID = item.id;
            if (m_nSexID == 0)
            {
                m_texSex.text = item.text;
            }
            else
            {
                m_texSex.text = item.text;
            }
        }

        /// <summary>
        /// Runs three checks in order: name length, name blacklist, and signature blacklist or
        /// length over 30. The first check that fails shows its tip and stops before any request is
        /// sent. Each changed field then goes out as its own request, and the panel closes without
        /// waiting for replies.
        /// </summary>
        void ConfirmOnClick()
        {
            string name = m_inputName.text;
            bool isErrorLength = CheckNameLengh(name);
            if (!isErrorLength)
            {
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(30001));
                return;
            }
            bool isBlackName = isBlack(name);
            if (isBlackName)
            {
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(30002));
                return;
            }
            if (isBlack(m_inputSign.text) || m_inputSign.text.Length > 30)
            {
                Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60005));
                return;
            }

            Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(60003));


            if (m_inputName.text != configurationUI.base_info.name)
            {
                // The name is compared with base_info.name, and the reply handler changes no local
                // data.
                Player.Me.SendR("ChangePlayerName", m_inputName.text).OnResult = obj =>
                {
                };
            }
            if (m_nSexID != configurationUI.custom_info.m_nSex)
            {
                Player.Me.SendR("SetCustomizationSex", m_nSexID).OnResult = obj =>
                {
                    Player.Me.data.customizationdata.m_nSex = m_nSexID;
                    Singleton<UIMgr>.singleton.BoradCast("Event_SetSex", m_nSexID);
                };
            }
            if (m_inputSign.text != configurationUI.custom_info.m_sDeclaration)
            {
                Player.Me.SendR("SetCustomizationmDeclaration", m_inputSign.text).OnResult = obj =>
                {
                    Player.Me.data.customizationdata.m_sDeclaration = m_inputSign.text;
                    Singleton<UIMgr>.singleton.BoradCast("Event_SetSign", m_inputSign.text);
                    Debug.Log("设置签名成功：" + m_inputSign.text);
                };
            }

            int age;
            // An age that does not parse as an integer is skipped without a tip, so nothing is
            // sent for it.
            if (int.TryParse(m_inputBrith.text, out age) && age != configurationUI.custom_info.m_nAge)
            {
                Player.Me.SendR("SetCustomizationAge", age).OnResult = obj =>
                {
                    Player.Me.data.customizationdata.m_nAge = age;
                    Singleton<UIMgr>.singleton.BoradCast("Event_SetAge", age);
                    Debug.Log("设置年龄成功：" + m_inputBrith.text);
                };
            }

            // Unlike the other fields, the address is sent whenever one was picked in this
            // session, even if it matches the current one.
            if (!string.IsNullOrEmpty(addressID))
            {
                Player.Me.SendR("SetCustomizationAddress", addressID).OnResult = obj =>
                {
                    Player.Me.data.baseInfo.m_sAddress = addressID;
                    Singleton<UIMgr>.singleton.BoradCast("Event_SetAddress", addressID);
                    Debug.Log("设置地址成功：" + addressID);
                };
            }

            CloseOnClick();
        }

        public void SetSexValue(int sex)
        {
            // Only 1 selects the men toggle; every other value, including 0, selects women.
            if (sex == 1)
            {
                m_togMen.isOn = true;
                m_togWomen.isOn = false;
            }
            else 
            {
                m_togMen.isOn = false;
                m_togWomen.isOn = true;
            }
        }

        private bool CheckNameLengh(string name)
        {
            // Both bounds are inclusive, so a length equal to the minimum or maximum passes. A
            // true result means the name is valid, despite the name of the variable that receives
            // it.
            int length = StringHelper.ComputNameCharCount(name);
            if (length < Singleton<TableBaseMgr>.singleton.values.player_name_min_length || length > Singleton<TableBaseMgr>.singleton.values.player_name_max_length)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        private bool isBlack(string name)
        {
            return NameCheckMgr.singleton.is_black(name);
        }
    }

    /// <summary>
    /// Holds UI event names. Most values equal their constant names, but Event_ChangeName maps to
    /// UpdatePlayerName.
    /// </summary>
    public class CPath
    {
        public const string Event_ChangeName = "UpdatePlayerName";
        public const string Event_SetSex = "Event_SetSex";
        public const string Event_SetSign = "Event_SetSign";
        public const string Event_SetAge = "Event_SetAge";
        public const string Event_SetAddress = "Event_SetAddress";
        public const string Event_SetHeadFream = "Event_SetHeadFream";
        public const string Event_SetJoinEff = "Event_SetJoinEff";
        public const string Event_SetPaopao = "Event_SetPaopao";
        public const string Event_SetRoleFrame = "Event_SetRoleFrame";
        public const string Event_SetMic = "Event_SetMic";
        public const string Event_CloseWindow = "Event_CloseWindow";
    }
}
