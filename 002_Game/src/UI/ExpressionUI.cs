/*
 * Builds a paged picker of every avatar table row of type 4 and shows the player's balance.
 * CreateImp instantiates the shared page frame and clears its pages. It then adds one
 * ExpressionItemUI per id from GetDic, starting a new page every six items.
 */
using UnityEngine;
using UI.Pagination;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class ExpressionUI : View
    {
        public Transform m_transParent;
        public UGUIButton m_btnClose;
        PagedRect PageRoot;
        Text zuan;
        public const int PAGE_ITEM_COUNT = 6;

        protected override void CreateImp(object val)
        {
            GameObject go = resources.AddGameInstanceAsSubObject("UI/Common/PageCommon", m_transParent);
            // These child paths must exist in the PageCommon prefab, or the lookups fail before
            // any page is built.
            PageRoot = go.transform.FindChild("Animation/Page").GetComponent<PagedRect>();

            zuan = go.transform.FindChild("Animation/yiyongyouzuanshi/Text").GetComponent<Text>();
            zuan.text = Player.Me.baseInfo.rmb.ToString();
            zuan.transform.parent.gameObject.SetActive(true);
            PageRoot.RemoveAllPages(true);
            m_btnClose.SetClickCallBack(CloseOnClick,0.5f,false);

            Dictionary<int, int> dic = GetDic();
            int i = 0;
            Page temp = null;
            foreach (int key in dic.Keys)
            {
                if (dic[key] == 0)
                    continue;
                // A new page starts at i = 0, 6, 12 and so on; 13 expressions give three pages
                // holding 6, 6 and 1.
                if (i % PAGE_ITEM_COUNT == 0)
                {
                    temp = PageRoot.AddPageUsingTemplate();
                }
                GameObject goexpression = resources.AddGameInstanceAsSubObject("UI/Expression/ExpressionItem", temp.transform);
                ExpressionItemUI uiexpression = goexpression.GetComponent<ExpressionItemUI>();
                CExpressionData c_data = new CExpressionData();
                c_data.data = TableMgr.singleton._Avatar_Table.GetItemByID(key);
                c_data.expressionUI = this;

                uiexpression.SetData(c_data);
                i++;
            }
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            switch (sevent)
            {
                case "UpdatePlayerRmb":
                    // Keeps the balance text in step with the player's rmb when that event is
                    // broadcast.
                    zuan.text = Player.Me.baseInfo.rmb.ToString();
                    break;
            }
        }

        public Dictionary<int, int> GetDic()
        {
            Dictionary<int, int> dic = new Dictionary<int, int>();
            foreach (Avatar_TableItem item in TableMgr.singleton._Avatar_Table.getEnumeratorT())
            {
                if (item.type == 4)
                {
                    // Dictionary.Add throws if the table yields the same id twice; every value
                    // stored is 1.
                    dic.Add(item.id, 1);
                }
            }
            return dic;
        }

        private void CloseOnClick()
        {
            UIMgr.singleton.Close("ExpressionUI");
        }
    }
}
