/*
 * Keeps unacknowledged purchases in persistentDataPath/LocalOrder.txt (XML) so none is lost when
 * the client stops before the server confirms. After each login HandleLocalOrder sends the
 * player's pending orders again; the server's ReceiveClientOrder removes them by receipt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Game
{
    public class LocalOrderMgr : Singleton<LocalOrderMgr>
    {
        List<LocalOrder> mOrders;

        static string filePath
        {
            get { return Application.persistentDataPath + "/LocalOrder.txt"; }
        }

        public LocalOrderMgr()
        {
            mOrders = Load();
        }

        static List<LocalOrder> Load()
        {
            try
            {
                if (File.Exists(filePath))
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(List<LocalOrder>));
                        List<LocalOrder> orders = serializer.Deserialize(fs) as List<LocalOrder>;
                        if (orders != null)
                            return orders;
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.LogError("LocalOrderMgr load {0} error:{1}", filePath, ex.Message);
            }
            return new List<LocalOrder>();
        }

        void Save()
        {
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<LocalOrder>));
                    serializer.Serialize(fs, mOrders);
                }
            }
            catch (Exception ex)
            {
                MyLog.LogError("LocalOrderMgr save {0} error:{1}", filePath, ex.Message);
            }
        }

        public void AddLocalOrder(LocalOrder order)
        {
            mOrders.Add(order);
            Save();
        }

        public void RemoveLocalOrder(string orderParam)
        {
            if (mOrders.RemoveAll(o => o.orderParam == orderParam) > 0)
                Save();
        }

        /// <summary>
        /// Sends again the orders of the player who is logged in now; other players' orders wait
        /// for their own login.
        /// </summary>
        public void HandleLocalOrder()
        {
            if (Player.Me == null)
                return;
            string me = Player.Me.guid.ToString();
            foreach (LocalOrder order in mOrders)
            {
                if (order.guid != me)
                    continue;
                MyLog.Log("HandleLocalOrder platid:{0},productid:{1}", order.platid, order.productid);
                Player.Me.BuyProduct(order.platid, order.orderParam, order.productid, Player.Me.guid);
            }
        }
    }
}
