/*
 * A modal list of mobile area codes. CreateImp reads the selected id from its open argument, and
 * Init spawns one ChoseNunberItem per mobileCode table row under codeParent. Each row's click
 * returns here as a SelectMobileAreaCode event, which re-marks every row and stamps latTime to arm
 * an auto-close. UpdateView then closes the view once at least 0.1 seconds have passed, so the new
 * check mark is shown before it disappears.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Game.UI
{
    public class ChoseNunberUI : View
    {
        [SerializeField]private Transform codeParent;
        List<ChoseNunberItem> list = new List<ChoseNunberItem>();
        private int curId;
        private float latTime;
        private bool canClose;

        protected override void CreateImp(object val)
        {
            base.CreateImp(val);
            canClose = false;
            // A null or non-integer argument skips Init, so the view opens with an empty list.
            if (val == null||!int.TryParse(val.ToString(), out curId))
            {
                MyLog.LogError("ChoseNunberUI CreateImp val==null");          
                return;
            }

            Init();
        }

        private void Init()
        {
            list.Clear();
            IEnumerable<mobileCode_TableItem_s> iter = TableMgr.singleton.mobileCode.items;
            foreach (var item in iter)
            {
                GameObject gameObj = resources.AddGameInstanceAsSubObject("UI/Login/ChoseNumbetItem", codeParent);
                if(gameObj == null)
                {
                    // A failed instantiation stops building and keeps the rows already made; a
                    // prefab without ChoseNunberItem ends the loop the same way.
                    break;
                }

                ChoseNunberItem codeItem = gameObj.GetComponent<ChoseNunberItem>();
                if(codeItem == null)
                {
                    return;
                }

                codeItem.RefreshView(item.id, curId);
                list.Add(codeItem);
            }
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            if(sevent == "SelectMobileAreaCode")
            {
                int mobileId;
                if(obj == null || !int.TryParse(obj.ToString(), out mobileId))
                {
                    return;
                }

                foreach(var item in list)
                {
                    item.RefreshState(mobileId);
                }
                latTime = Time.time;
                canClose = true;
            }
        }

        void CloseView()
        {
            // canClose is cleared before Close so the close runs once per selection even though
            // UpdateView keeps calling this.
            if (canClose && Time.time - latTime >= 0.1f)
            {
                canClose = false;
                Close();
            }
        }
        public override void UpdateView(FrameTimer ft)
        {
            base.UpdateView(ft);
            CloseView();
        }

        public void OnClickClose()
        {
            this.Close();
        }
    }
}
