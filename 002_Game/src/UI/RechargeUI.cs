/*
 * Recharge shop view. CreateImp adds one entry with id -1 and flag true, which is neither
 * subscribed nor kept in rechList. It then adds one subscribed RechargeItem for each type-1
 * recharge_table row. A buy click starts a PayCommand, which shows a loading overlay, and submits
 * a local order plus a purchase request. Later SDK events either resubmit with iapSuccess's
 * parameter or cancel the command, and the server's order return also refreshes every item. Only
 * one purchase may be pending, because command stays set until cancelled or until UpdateView sees
 * it ended.
 */
using Game.Commands;
using Game.Platform;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// 充值界面
    /// </summary>
    public class RechargeUI : View
    {
        public Transform content;
        public ScrollRect scroll;
        private List<RechargeItem> rechList = new List<RechargeItem>();
        private int productid;
        private PayCommand command;

        protected override void CreateImp(object val) {
            ShowRecharges();
        }

        private void ShowRecharges() {
            var item = AddItem();
            if(item != null) {
                item.SetData(-1, true);
            }

            foreach (var item2 in TableMgr.singleton.recharge_table.getEnumeratorT()) {
                if(item2.type != 1) {
                    continue;
                }
                RechargeItem rech = AddItem();
                if(rech == null) {
                    continue;
                }
                rech.SetData(item2.id, false);
                rech.OnBuyClick += OnBuyClick;
                rechList.Add(rech);
            }
        }

        private RechargeItem AddItem() {
            var item = resources.AddGameInstanceAsSubObject("UI/liwumengyan/RechargeItem", content);
            if(item == null)
                return null;

            return item.GetComponent<RechargeItem>();
        }

        public void OnBuyClick(int id) {
            Recharge_TableItem item = TableMgr.singleton.recharge_table.GetItemByID(id);
            if(item == null) {
                MyLog.LogError("RechargeUI OnBuyClick recharge_table==null id={0}", id);
                return;
            }

            // A second click while a PayCommand is pending is refused and logged.
            if(command != null) {
                MyLog.LogError("RechargeUI OnBuyClick command!=null");
                return;
            }

            command = GameMain.singleton.commands.AddCommand( new PayCommand());

            productid = id;
            // Both platform branches submit a fresh GUID-based parameter with the same prefix.
            if(Singleton<PlatformMgr>.singleton.curSDK.platform.id == 0) {
                SubmitWorld("测试" + System.Guid.NewGuid().ToString());
            } else {
                SubmitWorld("测试" + System.Guid.NewGuid().ToString());
            }
        }

        private void SubmitWorld(string param) {
            int platform = 0;//支付平台id
            platform = Singleton<PlatformMgr>.singleton.curSDK.platform.id;
            // Platform id 0 stays 0; any other id is passed on as the SDK reports it.
            if(Singleton<PlatformMgr>.singleton.curSDK.platform.id == 0) {//测试服 
                platform = 0;
            }
            // The local order is recorded before the purchase request; both use the productid
            // stored in OnBuyClick.
            Player.Me.AddLocalOrder(productid,param, platform);
            Player.Me.BuyProduct(platform, param, productid, Player.Me.guid);
        }


        public override void OnEvent(string sevent, object obj) {
            base.OnEvent(sevent, obj);
            switch(sevent) {
                case "iapSuccess":
                    if(obj == null) {
                        MyLog.LogError("RechargeUI OnEvent Success obj==null");
                        return;
                    }
                    string param = obj.ToString();
                    SubmitWorld(param);
                    break;
                case "UnSupport":
                case "Cancel":
                case "Failed":
                    MyLog.LogWarning("RechargeUI OnEvent sevent={0}", sevent);
                    CancelCommand();
                    break;
                case "SendToServerOrderReturn":
                    // If UpdateView already cleared an ended command, CancelCommand only logs an
                    // error here.
                    CancelCommand();
                    foreach(var item in rechList) {
                        item.RefreshActive();
                    }
                    break;
            }
        }

        private void CancelCommand() {
            if(command != null) {
                command.ToCancel();
                command = null;
            } else {
                MyLog.LogError("RechargeUI CancelCommand command==null");
            }
        }

        public override void UpdateView(FrameTimer ft) {
            base.UpdateView(ft);
            if(command != null) {
                if(command.isEnd) {
                    command = null;
                }
            }
        }

        public class PayCommand : BaseCommand
        {
            /// <summary>
            /// The command's timeout is pay_time_out from the TableBaseMgr values.
            /// </summary>
            public PayCommand() : base(Singleton<TableBaseMgr>.singleton.values.pay_time_out) {
            }

            LoadHandel hand;
            protected override void OnStart() {
                hand = Singleton<LoadingUIMgr>.singleton.Open();
                base.OnStart();
            }

            protected override void OnEnd() {
                base.OnEnd();
                // The handle opened in OnStart is closed and cleared, so a repeated OnEnd does
                // nothing.
                if(hand != null) {
                    hand.Close();
                    hand = null;
                }
            }
        }
    }
}
