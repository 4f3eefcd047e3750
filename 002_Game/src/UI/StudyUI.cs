/*
 * A tutorial screen built from the guide table. StudyUI filters table rows by page and hands them
 * to the StudyShow on the chosen panel. StudyShow splits the rows into runs that share a nameid
 * and gives each run to one child section, which is either a CharacterShow or an OtherStudyShow.
 * Each section reuses its existing child cards in order, clones a template for extra rows, fills
 * in the text, resizes itself and destroys leftover cards through ClearItem. The first child of an
 * OtherStudyShow is never used as a card.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Game;
using System;

namespace Game.UI
{
    public class StudyView : View
    {
        public GameObject parentPanel;
        public GameObject cardItem;
        public Text CharacterTypeTxt;

        /// <summary>
        /// Holds the rows for this section only. StudyShow assigns them before it calls Init.
        /// </summary>
        public _Table<Guild_TableItem> gulidItem;

        protected override void CreateImp(object val)
        {

        }

        public virtual void Init()
        {
        }

        public GameObject CreatCardItem()
        {
            // The clone is placed at the template's world pose, and Unity's transform.parent
            // setter keeps that world position when it reparents. The scale is then copied back
            // from the template.
            GameObject item = UnityEngine.Object.Instantiate(cardItem, cardItem.transform.position, cardItem.transform.rotation) as GameObject;
            item.SetActive(true);
            item.transform.parent = parentPanel.transform;
            item.layer = parentPanel.layer;
            item.transform.localScale = cardItem.transform.localScale;
            return item;
        }

        public void ClearItem(List<Transform> parentTras)
        {
            // A null table counts as zero rows, so every card past the offset is destroyed.
            var itemCount = gulidItem == null ? 0 : gulidItem.itemCount;
            // The first child of an OtherStudyShow is not a card, so it is skipped here to match
            // its Init. For example, 5 children and 3 rows give a destroy range starting at index
            // 4, so only the fifth child goes.
            int offset = this is OtherStudyShow ? 1 : 0;
            if (parentTras.Count - offset > itemCount)
            {
                for (int i = itemCount + offset; i < parentTras.Count; i++)
                {
                    // Object.Destroy is deferred until the end of the frame, so child indices stay
                    // stable while the loop runs.
                    UnityEngine.Object.Destroy(parentPanel.transform.GetChild(i).gameObject);
                }
            }
        }
    }

    public class CharacterShow : StudyView
    {
        /// <summary>
        /// x is the height with one row, and y is added for each extra row.
        /// </summary>
        public Vector2 growSize;

        protected override void CreateImp(object val)
        {

        }

        public override void Init()
        {
            List<Transform> trafList = new List<Transform>();
            foreach (Transform traf in parentPanel.transform)
            {
                trafList.Add(traf);
            }

            if (gulidItem == null)
            {
                MyLog.LogError("characterGulidItem为空！");
                ClearItem(trafList);
                return;
            }
            // The height is x + y * (count - 1). For example, x 300, y 120 and 3 rows give 300 -
            // 120 + 360 = 540.
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.GetComponent<RectTransform>().sizeDelta.x, growSize.x - growSize.y + growSize.y * gulidItem.itemCount);

            int entryIndex = 0;
            foreach (Guild_TableItem mes in gulidItem.getEnumeratorT())
            {
                if (entryIndex == 0)
                {
                    // The name of the first row becomes the section heading.
                    CharacterTypeTxt.text = mes.name;
                }
                GameObject cardGo;
                // Reuses the card at the same child index, and clones the template only when there
                // are more rows than children.
                if (trafList.Count > entryIndex)
                {
                    cardGo = trafList[entryIndex].gameObject;
                }
                else
                {
                    cardGo = CreatCardItem();
                }
                Text TitleTxt = cardGo.transform.FindChild("TitleTxt").GetComponent<Text>();
                Text DecTxt = cardGo.transform.FindChild("DecTxt").GetComponent<Text>();
                RawImage Icon = cardGo.transform.FindChild("Icon").GetComponent<RawImage>();

                TitleTxt.text = mes.text1;
                // Turns the literal two characters backslash-n from the table text into real line
                // breaks.
                DecTxt.text = mes.text2.Replace("\\n", "\n");
                resources.LoadImage(Icon, mes.icon);
                entryIndex++;
            }

            ClearItem(trafList);
        }
    }

    public class OtherStudyShow : StudyView
    {
        /// <summary>
        /// size is the base section height, padding is added to each card's text height, and
        /// spacing is the gap after each card.
        /// </summary>
        public int size = 200;
        public int spacing = 10;
        public int padding = 100;

        protected override void CreateImp(object val)
        {

        }

        public override void Init()
        {
            List<Transform> trafList = new List<Transform>();
            foreach (Transform traf in parentPanel.transform)
            {
                trafList.Add(traf);
            }

            float otherStudySize = 0;

            if (gulidItem == null)
            {
                MyLog.LogError("otherStudyGulidItem为空！");
            }
            else
            {
                int entryIndex = 0;
                foreach (Guild_TableItem mes in gulidItem.getEnumeratorT())
                {
                    if (entryIndex == 0)
                    {
                        CharacterTypeTxt.text = mes.name;
                    }
                    GameObject cardGo;
                    // Child 0 is skipped, so row i uses child i + 1, and a card is reused only
                    // while that child exists.
                    if (trafList.Count - 1 > entryIndex)
                    {
                        cardGo = trafList[entryIndex + 1].gameObject;
                    }
                    else
                    {
                        cardGo = CreatCardItem();
                    }
                    Text TitleTxt = cardGo.transform.FindChild("TitleTxt").GetComponent<Text>();
                    Text DecTxt = cardGo.transform.FindChild("DecTxt").GetComponent<Text>();

                    TitleTxt.text = mes.text1;
                    // A title of -1 hides the title text on this card.
                    if(mes.text1 == "-1")
                    {
                        TitleTxt.gameObject.SetActive(false);
                    }
                    DecTxt.text = mes.text2.Replace("\\n", "\n");

                    // Fits the description to its preferred text height and sizes the card to
                    // padding plus that height. For example, a preferred height of 80 gives a card
                    // of 180, which adds 190 to the total with spacing 10.
                    DecTxt.GetComponent<RectTransform>().sizeDelta = new Vector2(DecTxt.GetComponent<RectTransform>().sizeDelta.x, DecTxt.preferredHeight);
                    cardGo.GetComponent<RectTransform>().sizeDelta = new Vector2(cardGo.GetComponent<RectTransform>().sizeDelta.x, padding + DecTxt.GetComponent<RectTransform>().sizeDelta.y);

                    otherStudySize += cardGo.GetComponent<RectTransform>().sizeDelta.y + spacing;
                    entryIndex++;
                }
            }

            ClearItem(trafList);

            // With a null table, the section shrinks to size alone after all its cards are
            // cleared.
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(transform.GetComponent<RectTransform>().sizeDelta.x, size + otherStudySize);
        }
    }

    public class StudyShow : View
    {
        public GameObject parentPanel;
        public GameObject characterItem;
        public Action closeBack;

        public _Table<Guild_TableItem> studyGulidItem;

        protected override void CreateImp(object val)
        {

        }

        public void Init()
        {
            if (studyGulidItem == null)
            {
                MyLog.LogError("characterGulidItem为空！");
                return;
            }

            // Only consecutive rows are grouped, so nameids 1, 1, 2, 1 make three groups: [1, 1],
            // [2] and [1].
            List<_Table<Guild_TableItem>> itemList = new List<_Table<Guild_TableItem>>();
            int lastIndex = 0;
            foreach (Guild_TableItem mes in studyGulidItem.getEnumeratorT())
            {
                if (mes.nameid != lastIndex)
                {
                    _Table<Guild_TableItem> newItem = new _Table<Guild_TableItem>();
                    newItem.AddData(mes);
                    itemList.Add(newItem);
                }
                else
                {
                    itemList[itemList.Count - 1].AddData(mes);
                }
                lastIndex = mes.nameid;
            }

            List<Transform> trafList = new List<Transform>();
            foreach (Transform traf in parentPanel.transform)
            {
                trafList.Add(traf);
            }

            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject characterGo;
                // Reuses the existing child section at this index, and clones the template only
                // when there are more groups than children.
                if (trafList.Count > i)
                {
                    characterGo = trafList[i].gameObject;
                }
                else
                {
                    characterGo = CreatCharacterItem();
                }
                // Each section must carry a CharacterShow or an OtherStudyShow; CharacterShow is
                // checked first.
                StudyView characterView = characterGo.GetComponent<CharacterShow>();
                if(characterView == null)
                {
                    characterView = characterGo.GetComponent<OtherStudyShow>();
                }
                characterView.gulidItem = itemList[i];
                characterView.Init();
            }
        }

        public GameObject CreatCharacterItem()
        {
            GameObject item = UnityEngine.Object.Instantiate(characterItem, characterItem.transform.position, characterItem.transform.rotation) as GameObject;
            item.SetActive(true);
            item.transform.parent = parentPanel.transform;
            item.layer = parentPanel.layer;
            item.transform.localScale = characterItem.transform.localScale;
            return item;
        }

        public void OnCloseClick()
        {
            // closeBack is assigned by StudyUI.RefreshView, so this works only on a panel that was
            // opened from there.
            closeBack.Invoke();
        }
    }

    public class StudyUI : View
    {
        public GameObject originPanel;

        public GameObject characterPanel;
        public GameObject flowPanel;
        public GameObject judgePanel;
        public GameObject rulePanel;
        public GameObject commonPanel;

        GameObject currentPanel;

        protected override void CreateImp(object val)
        {

        }

        public void RefreshView(int index, GameObject currentPanel)
        {
            // Gathers every guide row whose page matches. The buttons below map pages 1 to 5 onto
            // their panels.
            var gulidItem = TableMgr.singleton.guild_TableItem;
            var guildItems = new _Table<Guild_TableItem>();
            foreach (Guild_TableItem mes in gulidItem.getEnumeratorT())
            {
                if (mes.page == index)
                {
                    guildItems.AddData(mes);
                }
            }

            originPanel.SetActive(false);
            currentPanel.SetActive(true);

            StudyShow studyShow = currentPanel.GetComponent<StudyShow>();
            studyShow.studyGulidItem = guildItems;
            studyShow.Init();
            studyShow.closeBack = CloseBack;
            // The field is remembered so that CloseBack knows which panel to hide.
            this.currentPanel = currentPanel;
        }

        public void OnCharacterClick()
        {
            RefreshView(1, characterPanel);
        }

        public void OnFlowClick()
        {
            RefreshView(2, flowPanel);
        }

        public void OnJudgeClick()
        {
            RefreshView(3, judgePanel);
        }

        public void OnRuleClick()
        {
            RefreshView(4, rulePanel);
        }

        public void OnCommonClick()
        {
            RefreshView(5, commonPanel);
        }

        public void OnCloseClick()
        {
            Singleton<UIMgr>.singleton.Close(window);
        }

        public void CloseBack()
        {
            // Returns from the open section to the start panel. This relies on RefreshView having
            // set currentPanel first.
            originPanel.SetActive(true);
            currentPanel.SetActive(false);
        }
    }
}
