/*
 * Runs the create-character form, where the user picks a name and a head icon and sends
 * CreatePlayer to the server. The icon can come from the built-in table (curIconId), from
 * ChooseHeadModel, or from an uploaded image (customIcon), and the current choice is sent
 * together. OnOkClick checks the name locally, then starts a CreateCommand that shows loading
 * until the player exists. That command is cancelled as soon as a creation result arrives, and the
 * result is shown in txtTip.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Game.Platform;
using Game.Commands;

namespace Game.UI
{
    public class RegisterUI : View
    {
        [SerializeField]
        private RawImage headImg;
        [SerializeField]
        private InputField inputName;
        [SerializeField]
        private Text txtTip;
        /// <summary>
        /// The pending creation wait; non-null blocks another submit until it ends or a result
        /// arrives.
        /// </summary>
        private CreateCommand command = null;

        /// <summary>
        /// A table icon id, kept in the range 1 to itemCount by the next and previous handlers.
        /// </summary>
        private int curIconId = 1;
        /// <summary>
        /// The stored path of an uploaded image; it stays empty unless an upload succeeded, and is
        /// sent alongside curIconId.
        /// </summary>
        private string customIcon = string.Empty;
        public Button m_btnChangeHeadIcon;
        LoadHandel load_hand;

        #region button interface
        /// <summary>
        /// 上传按钮
        /// </summary>
        public void UploadIcon()
        {
            UIMgr.singleton.Open("UploadImage");
        }

        #endregion

        protected override void CreateImp(System.Object val)
        {
            // A random table icon and a random name are filled in so the form can be submitted at
            // once.
            curIconId = BaseRandom.Next(1, TableMgr.singleton._headIcon.itemCount);
            LoadImage(curIconId);
            inputName.text = TableMgr.singleton._NameTable.GetName();

            m_btnChangeHeadIcon.onClick.AddListener(ChangeHeadIconOnClick);
        }
        public void OnNextClick()
        {
            // Wraps forward: with 10 icons, id 10 goes to 1, and any other id goes up by one.
            if (curIconId < TableMgr.singleton._headIcon.itemCount)
            {
                curIconId++;
            }
            else
            {
                curIconId = 1;
            }
            LoadImage(curIconId);
        }

        public void OnLastClick()
        {
            // Wraps backward: with 10 icons, id 1 (or anything lower) goes to 10.
            if (curIconId <= 1)
            {
                curIconId = TableMgr.singleton._headIcon.itemCount;
            }
            else
            {
                curIconId--;
            }
            LoadImage(curIconId);
        }
        public void OnOkClick()
        {
            string name = inputName.text;
            // The length is counted by StringHelper.ComputNameCharCount and must lie within the
            // table's min and max, inclusive.
            int count = StringHelper.ComputNameCharCount(name);
            if (count < Singleton<TableBaseMgr>.singleton.values.player_name_min_length || count > Singleton<TableBaseMgr>.singleton.values.player_name_max_length)
            {
                txtTip.text = ClientString.singleton.GetClientString(30001);
                return;
            }
            bool isBlack = NameCheckMgr.singleton.is_black(name);
            if (isBlack)
            {
                txtTip.text = ClientString.singleton.GetClientString(30002);
                return;
            }
            // Stops a second submit while a creation request is still waiting.
            if (command != null)
            {
                MyLog.LogError("OnOkClick command != null");
                return;
            }
            command = GameMain.singleton.commands.AddCommand(new CreateCommand());

            // A head chosen in ChooseHeadModel overrides curIconId once; resetting it to -1 keeps
            // a later submit from picking it up again.
            if (CSingleton<ChooseHeadModel>.Instance.headId != -1)
            {
                curIconId = CSingleton<ChooseHeadModel>.Instance.headId;
                CSingleton<ChooseHeadModel>.Instance.headId = -1;
            }
            ClientNetMgr.singleton.Send("CreatePlayer", inputName.text, customIcon, curIconId, false);
            WriteLog(inputName.text);
        }

        void WriteLog(string name)
        {
            Dictionary<string, object> sendData = new Dictionary<string, object>();
            sendData.Add("platformid", PlatformMgr.singleton.curSDK.platform.id);
            if (PlatformMgr.singleton.curSDK != null && PlatformMgr.singleton.curSDK.loginData != null)
            {
                sendData.Add("account", PlatformMgr.singleton.curSDK.loginData.account);
            }
            sendData.Add("name", name);

            UnityLogMgr.singleton.WriteLog("CreatePlayer", sendData);
        }
        public void OnCancelClick()
        {
            Close();
        }

        void LoadImage(int id)
        {
            // An id with no table row is ignored, and the current image stays.
            headIcon icon = TableMgr.singleton._headIcon[id];
            if (icon == null)
            {
                return;
            }
            resources.LoadImage(headImg, icon.path);
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            // When the server asks again, the current name and icon are resent without any checks
            // and without a new command.
            if (sevent == "RequestCreatePlayer")
            {
                ClientNetMgr.singleton.Send("CreatePlayer", inputName.text, customIcon ,curIconId, false);
                WriteLog(inputName.text);
            }
            else if (sevent == "CreatePlayerResult")
            {
                switch ((eCreatePlayerResult)obj)
                {
                    case eCreatePlayerResult.Success:
                        break;
                    case eCreatePlayerResult.SameName:
                        txtTip.text = ClientString.singleton.GetClientString(30001);
                        break;
                    case eCreatePlayerResult.HaveBlack:
                        txtTip.text = ClientString.singleton.GetClientString(30002);
                        break;
                    case eCreatePlayerResult.ServerIDEror:
                        MyLog.LogError("login server error!to re login");
                        GameMain.singleton.ReLogin();
                        break;
                    case eCreatePlayerResult.Fail:
                        txtTip.text = ClientString.singleton.GetClientString(30014);
                        break;
                    default:
                        txtTip.text = ClientString.singleton.GetClientString(30002);
                        break;
                }
                // Every result, Success included, ends the wait, which closes its loading screen
                // and allows another submit.
                if (command != null)
                {
                    command.ToCancel();
                    command = null;
                }
            }
            else if (sevent == "ImageScreenShot")
            {
                // Only a non-empty byte array is used. Any earlier loading handle is closed first,
                // so that only one is open while the image is stored into headImg.
                var data = obj as byte[];
                if (data != null && data.Length > 0)
                {
                    if (load_hand != null)
                    {
                        load_hand.Close();
                        load_hand = null;
                    }
                    load_hand = LoadingUIMgr.singleton.Open();
                    Resource360StoreHelper.SetDate(headImg, data, (ret, path) =>
                    {
                        if (load_hand != null)
                        {
                            load_hand.Close();
                        }
                        load_hand = null;


                        if (ret)
                        {
                            // On success the stored path becomes the custom icon for the next
                            // CreatePlayer.
                            customIcon = path;
                        }
                        else
                        {
                            MessageBoxMgr.singleton.Open(new MessgeBoxRequest(22));
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Clears a command that ended on its own, for example by timeout or because the player now
        /// exists, so that submitting works again.
        /// </summary>
        public override void UpdateView(FrameTimer ft)
        {
            base.UpdateView(ft);
            if (command != null)
            {
                if (command.isEnd)
                {
                    command = null;
                }
            }
        }


        public void OnRandomClick()
        {
            string name = TableMgr.singleton._NameTable.GetName();
            inputName.text = name;
        }

        void ChangeHeadIconOnClick()
        {
            CSingleton<ChooseHeadModel>.Instance.Open(curIconId, ChooseHeadFinish);
        }

        void ChooseHeadFinish(int headID)
        {
            curIconId = headID;
            LoadImage(headID);
        }

        /// <summary>
        /// Waits for character creation in the same way as LoginCommand. It shows loading while
        /// running, finishes once Player.Me exists, and closes the loading screen in OnEnd. Its
        /// timeout comes from client_max_connec_timeout.
        /// </summary>
        public class CreateCommand : BaseCommand
        {
            private LoadHandel hand = null;
            RegisterUI ui = null;
            public CreateCommand()
                : base(Singleton<TableBaseMgr>.singleton.values.client_max_connec_timeout)
            {
            }

            protected override void OnStart()
            {
                hand = LoadingUIMgr.singleton.Open();
                base.OnStart();
            }

            void EventConnected(Game.NetObject.ClientNet net)
            {
            }

            protected override void OnUpdate(FrameTimer ft)
            {
                base.OnUpdate(ft);
                if (Player.Me != null)
                {
                    ToFinish();
                    return;
                }
            }

            protected override void OnEnd()
            {
                base.OnEnd();
                if (hand != null)
                {
                    hand.Close();
                    hand = null;
                }
            }
        }
    }
}
