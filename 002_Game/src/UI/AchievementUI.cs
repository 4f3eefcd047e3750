/*
 * Builds the achievement list when the view is created. It walks the achievement table and keeps
 * at most one entry per type: the first of that type not yet claimed. It groups those entries by
 * state and adds one Achievementitem row for each under content. The rows call back into
 * UpdataAllFinish when they remove themselves, so the "all finished" label can reappear once
 * content is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Game.UI
{
    public class AchievementUI : View
    {
        public Transform content;
        public Text m_texFinishAll;

        /// <summary>
        /// Compares ints in ascending order but never returns 0: equal values compare as -1.
        /// </summary>
        public class AchieveSort : IComparer<int>
        {
            public int Compare(int x, int y)
            {
                if (x > y)
                {
                    return 1;
                }
                return -1;
            }
        }

        protected override void CreateImp(object val)
        {
            InitData();
        }

        public void InitData()
        {
            Dictionary<AchieveState, List<Achieve_TableItem>> achieveDic = new Dictionary<AchieveState, List<Achieve_TableItem>>();
            // Records each type that already has a row, so only the first qualifying entry per
            // type is shown.
            Dictionary<int, int> typeDic = new Dictionary<int, int>();
            foreach (Achieve_TableItem item in TableMgr.singleton._Achieve_Table.getEnumeratorT())
            {
                if (typeDic.ContainsKey(item.m_type))
                {
                    continue;
                }

                AchieveState achieveState;
                // Claimed achievements are skipped before their type is recorded, so a later entry
                // of the same type can still take that type's slot.
                if (Singleton<AchievementMgr>.singleton.isOver(item.m_id, Player.Me))
                {
                    achieveState = AchieveState.Over;
                    continue;
                }
                if (Singleton<AchievementMgr>.singleton.isReach(item.m_id, Player.Me))
                {
                    achieveState = AchieveState.Finish;
                    typeDic.Add(item.m_type, item.m_type);
                }
                else
                {
                    typeDic.Add(item.m_type, item.m_type);
                    achieveState = AchieveState.Unfinish;
                }

                List<Achieve_TableItem> achieveItemList;
                // Each state's list is created lazily on its first item.
                if (achieveDic.TryGetValue(achieveState, out achieveItemList))
                {
                    achieveItemList.Add(item);
                }
                else
                {
                    achieveItemList = new List<Achieve_TableItem>();
                    achieveItemList.Add(item);
                    achieveDic[achieveState] = achieveItemList;
                }
            }

             // Walks the enum values from Finish through Unfinish, so groups are added in the
             // enum's numeric order and any group with no items is skipped.
             for (AchieveState achieveState = AchieveState.Finish; achieveState <= AchieveState.Unfinish; achieveState++)
            {
                List<Achieve_TableItem> achieveItemList;
                if (!achieveDic.TryGetValue(achieveState, out achieveItemList))
                {
                    continue;
                }
                foreach (Achieve_TableItem item in achieveItemList)
                {
                    GameObject go = resources.AddGameInstanceAsSubObject("UI/Main/Achievementitem", content);
                    // A row whose instance or Achievementitem component is missing is skipped, and
                    // the remaining rows are still built.
                    if (go == null)
                    {
                        continue;
                    }
                    Achievementitem achievementitem = go.GetComponent<Achievementitem>();
                    if (achievementitem == null)
                    {
                        continue;
                    }
                    achievementitem.SetData(item, achieveState, this);
                }
            }
            UpdataAllFinish();
        }

        public void UpdataAllFinish()
        {
            StartCoroutine(UpdataAllFinishIE());
        }

        IEnumerator UpdataAllFinishIE()
        {
            // Unity's Destroy removes a GameObject only at the end of the frame. The row that
            // calls this method destroys itself right after, so the short wait lets it leave
            // content before childCount is read.
            yield return new WaitForSeconds(0.1f);
            m_texFinishAll.gameObject.SetActive(content.childCount == 0);
            m_texFinishAll.text = Singleton<ClientString>.singleton.GetClientString(70208);
        }

        void ClearContent()
        {
            // Removes every Achievementitem row under content through the view's resource manager.
            Achievementitem[] achInfos = content.GetComponentsInChildren<Achievementitem>();
            for (int i = 0; i < achInfos.Length; i++)
            {
                resources.DeleteInstance(achInfos[i].gameObject);
            }
        }
    }
}
