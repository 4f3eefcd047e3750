/*
 * Login platform picker. On creation it either logs straight into the last-used platform, or on PC
 * opens LoginUI with platform 0 and closes itself. Otherwise it waits for a button. Each button
 * logs the chosen platform id with device info, then initialises platform 1, 2 or 3. The WeChat
 * button also shows a tip prefab that a timer later removes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Game;
using System.Collections.Generic;

namespace Game.UI
{
    public class SelectSdkUI : View
    {
        protected override void CreateImp(object val)
        {
            base.CreateImp(val);
            // Auto-login takes precedence over the PC check.
            if (GameMain.singleton.CanAutoLogin)
            {
                int lastPlatID = GameMain.singleton.LastLoginPlat;
                WriteLog(lastPlatID);
                GameMain.singleton.InitPlatform(lastPlatID);
            }
            else if(Singleton<GameConfig>.singleton.config.isPc)
            {
                Singleton<UIMgr>.singleton.Open("LoginUI");
                GameMain.singleton.InitPlatform(0);
                Close();
            }
        }

        public void OnClickWelnodorLogin()
        {
            WriteLog(1);
            GameMain.singleton.InitPlatform(1);
        }

        /// <summary>
        /// Sends a "selectsdk" log entry with the platform id and both device fields.
        /// </summary>
        void WriteLog(int platid)
        {
            var logObj = new Dictionary<string, object>();
            logObj.Add("platformid", platid);
            logObj.Add("cusdevices", GameMain.singleton.GetDevice().cusdevices);
            logObj.Add("devices", GameMain.singleton.GetDevice().devices);
            Singleton<UnityLogMgr>.singleton.WriteLog("selectsdk", logObj);
        }

        public void OnClickDrabeViaLogin()
        {
            WriteLog(2);
            GameMain.singleton.InitPlatform(2);
        }

        public void OnClickWeChatLogin()
        {
            WriteLog(3);
            // Any tip from an earlier click is deleted first, so repeated clicks keep a single
            // tip.
            if (tipObj)
            {
                resources.DeleteInstance(tipObj);
            }
            tipObj = resources.AddGameInstanceAsSubObject("UI/liwumengyan/weixintip", tipTrans);
            
            StartCoroutine(ClickWeixin());
        }

        /// <summary>
        /// After a 0.1 s wait, cancels any pending tip removal and schedules a new one-shot TimeMgr
        /// event with an argument of 5 to delete the tip. It then initialises platform 3. An
        /// exception during deletion is logged rather than thrown out of the timer callback.
        /// </summary>
        IEnumerator ClickWeixin()
        {
            yield return new WaitForSeconds(0.1f);
            if (tipHandle != null)
            {
                tipHandle.Cancle();
                tipHandle = null;
            }
            tipHandle = TimeMgr.singleton.AddOnceEvent(5, (t) =>
            {
                try
                {
                    if (tipObj)
                    {
                        resources.DeleteInstance(tipObj);
                    }
                }
                catch (System.Exception ex)
                {
                    MyLog.LogError("OnClickWeChatLogin ex={0}",ex);
                }
            });
            GameMain.singleton.InitPlatform(3);
        }

        [SerializeField]
        Transform tipTrans;
        /// <summary>
        /// One-shot removal event for tipObj; replaced on each WeChat click.
        /// </summary>
        TimeBaseMgr.IEventHandle tipHandle;
        GameObject tipObj;
    }
}
