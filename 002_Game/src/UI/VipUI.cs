/*
 * VIP membership view, plus VipBtnItem, the highlight toggle for each duration button. CreateImp
 * fills fixed texts from ClientString: 1, 3, 6 and 12 months, clear time, VIP frame name, the
 * first VIP FaceU name and the expiry date. It also maps recharge ids 10 to 13 onto the four
 * buttons. ShowView swaps member and non-member panels. The pay panel selects a product and shows
 * its price and value, and ClickPay runs the same PayCommand order flow as RechargeUI. SDK, order
 * and VIP events then cancel, resubmit, or refresh the panels and expiry date.
 */
using Game.Platform;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Game.UI
{
    public class VipBtnItem : UIItemWidget
    {
        [SerializeField] GameObject enableObj;

        /// <summary>
        /// ClickMonth passes true to the selected entry and false to all others.
        /// </summary>
        public void SetEnable(bool bol) {
            enableObj.SetActive(bol);
        }
    }

    public class VipUI : View
    {
        [SerializeField] GameObject isMemberObj;
        [SerializeField] GameObject notMemberObj;
        [SerializeField] GameObject payObj;
        
        [SerializeField] Text oneMonthText;
        [SerializeField] Text thirdMonthText;
        [SerializeField] Text sixMonthText;
        [SerializeField] Text twelveMonthText;

        [SerializeField] Text moneyText;
        [SerializeField] Text diamondText;

        [SerializeField] VipBtnItem oneMonthBtn;
        [SerializeField] VipBtnItem thirdMonthBtn;
        [SerializeField] VipBtnItem sixMonthBtn;
        [SerializeField] VipBtnItem twelveMonthBtn;

        [SerializeField] Text vipEndTime;
        [SerializeField] Text clearText;
        [SerializeField] Text headText;
        [SerializeField] Text mengyanText;
        [SerializeField] Button btnPay;
        [SerializeField] DisableImage payimage;

        private Dictionary<int, VipBtnItem> vipItemDic = new Dictionary<int, VipBtnItem>();
        private int selectId = -1;
        private RechargeUI.PayCommand command;


        protected override void CreateImp(object val) {
            btnPay.interactable = false;
            payimage.SetGray(true);
            oneMonthText.text = Singleton<ClientString>.singleton.GetClientString(51011, 1);
            thirdMonthText.text = Singleton<ClientString>.singleton.GetClientString(51011, 3);
            sixMonthText.text = Singleton<ClientString>.singleton.GetClientString(51011, 6);
            twelveMonthText.text = Singleton<ClientString>.singleton.GetClientString(51011, 12);

            clearText.text = Singleton<ClientString>.singleton.GetClientString(51007, TableMgr.singleton.values.remain_Clear_Punish_Time);
            Avatar_s_TableItem head = TableMgr.singleton._Avatar_s_Table.GetItemByID(TableMgr.singleton.values.vip_frame);
            if(head != null) {
                headText.text = Singleton<ClientString>.singleton.GetClientString(51009, head.name);
            }

            // Only the first FaceU config flagged vip is used; if its name lookup fails, the text
            // keeps its scene value.
            foreach(FaceUConfig item in TableMgr.singleton._FaceU_Config.items) {
                if(item.vip) {
                    FaceU_s_TableItem mengyan = TableMgr.singleton._FaceU_s.GetItemByID(item.id);
                    if(mengyan != null) {
                        mengyanText.text = Singleton<ClientString>.singleton.GetClientString(51018, mengyan.name);
                    }
                    break;
                }
            }
            if(Player.Me.IsVip) {
                // vip_ent_time is a second count converted through TimeBaseMgr and shown in
                // yyyy-MM-dd form.
                DateTime time = TimeBaseMgr.makeTimeInfoBySecond(Player.Me.baseInfo.vip_ent_time).Now;
                vipEndTime.text = Singleton<ClientString>.singleton.GetClientString(70106, time.ToString("yyyy-MM-dd"));
            }

            // Keys are recharge_table ids: 10 pairs with one month, 11 with three, 12 with six and
            // 13 with twelve, matching the texts above.
            vipItemDic.Add(10, oneMonthBtn);
            vipItemDic.Add(11, thirdMonthBtn);
            vipItemDic.Add(12, sixMonthBtn);
            vipItemDic.Add(13, twelveMonthBtn);

            ShowView();
        }

        private void ShowView() {
            isMemberObj.SetActive(Player.Me.IsVip);
            notMemberObj.SetActive(!Player.Me.IsVip);
        }

        public void ClosePay() {
            payObj.SetActive(false);
        }

        public void ClickOpenPayView() {
            payObj.SetActive(true);
            // Opening the pay panel always preselects product 10, so selectId is a mapped id
            // before ClickPay.
            ClickMonth(10);
        }

        public void ClickMonth(int productid) {
            // An unknown id changes nothing. A known id updates selectId and the highlights before
            // the table lookup, so a missing row leaves the old price text.
            if(!vipItemDic.ContainsKey(productid)) {
                MyLog.LogError("ClickMonth not ContainsKey id={0}", productid);
                return;
            }
            selectId = productid;
            foreach(var item in vipItemDic) {
                 item.Value.SetEnable(item.Key == productid);
            }

            Recharge_TableItem data = TableMgr.singleton.recharge_table.GetItemByID(productid);
            if(data == null) {
                MyLog.LogError("ClickMonth not has recharge_table id={0}", productid);
                return;
            }

            moneyText.text = data.price.ToString();
            // moneyText shows the raw price; diamondText formats the row's value with string
            // 51013.
            diamondText.text = Singleton<ClientString>.singleton.GetClientString(51013, data.value);

        }

        public void ClickPay() {
            Recharge_TableItem item = TableMgr.singleton.recharge_table.GetItemByID(selectId);
            if(item == null) {
                MyLog.LogError("VipUI OnBuyClick recharge_table==null id={0}", selectId);
                return;
            }

            // One pending purchase at a time, as in RechargeUI. selectId is still -1 only if
            // ClickPay runs before any ClickMonth, and then the lookup above fails first.
            if(command != null) {
                MyLog.LogError("VipUI OnBuyClick command!=null");
                return;
            }

            command = GameMain.singleton.commands.AddCommand(new RechargeUI.PayCommand());


            if(Singleton<PlatformMgr>.singleton.curSDK.platform.id == 0) {
                SubmitWorld("测试" + System.Guid.NewGuid().ToString());
            } else {
                SubmitWorld("测试" + System.Guid.NewGuid().ToString());
            }
        }

        private void SubmitWorld(string param) {
            int platform = 0;//支付平台id
            platform = Singleton<PlatformMgr>.singleton.curSDK.platform.id;
            // Same platform rule as RechargeUI.SubmitWorld, but the product is selectId.
            if(Singleton<PlatformMgr>.singleton.curSDK.platform.id == 0) {//测试服 
                platform = 0;
            }

            Player.Me.AddLocalOrder(selectId, param, platform);
            Player.Me.BuyProduct(platform, param, selectId, Player.Me.guid);
        }

        public override void OnEvent(string sevent, object obj) {
            base.OnEvent(sevent, obj);
            switch(sevent) {
                case "iapSuccess":
                    if(obj == null) {
                        MyLog.LogError("VipUI OnEvent Success obj==null");
                        return;
                    }
                    string param = obj.ToString();
                    SubmitWorld(param);
                    break;
                case "UnSupport":
                case "Cancel":
                case "Failed":
                    MyLog.LogWarning("VipUI OnEvent sevent={0}", sevent);
                    CancelCommand();
                    break;
                // There is no item list here, so the command is only released.
                case "SendToServerOrderReturn":
                    CancelCommand();
                    break;
                // BecomeVip swaps the panels, while VipChange only rewrites the expiry text and
                // only while the player is still VIP.
                case "BecomeVip":
                    ShowView();
                    break;
                case "VipChange":
                    if(Player.Me.IsVip) {
                        DateTime time = TimeBaseMgr.makeTimeInfoBySecond(Player.Me.baseInfo.vip_ent_time).Now;
                        vipEndTime.text = Singleton<ClientString>.singleton.GetClientString(70106, time.ToString("yyyy-MM-dd"));
                    }
                    break;
            }
        }

        private void CancelCommand() {
            if(command != null) {
                command.ToCancel();
                command = null;
            } else {
                MyLog.LogError("VipUI CancelCommand command==null");
            }
        }

        public override void UpdateView(FrameTimer ft) {
            base.UpdateView(ft);
            if(command != null) {
                // Clears the reference once the command ends on its own, so the next ClickPay is
                // accepted.
                if(command.isEnd) {
                    command = null;
                }
            }
        }
    }
}
