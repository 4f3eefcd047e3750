/*
 * Dialog for joining a room by number and password. It prefills its labels from LocalRoom or from
 * placeholder strings. Once TextChangeEnd has run, OnConfirmClick reads the input fields instead
 * of the labels, parses the number and sends JoinRoom, unless the player is under punishment.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Messages;

namespace Game.UI
{
    public class FindRoomUI : View
    {

        public Text numberTxt;
        public Text pwdTxt;
        public InputField name_input;
        public InputField pwd_input;
        private bool useText = false;
        public void RoomNumEnd()
        {
            if (!string.IsNullOrEmpty(name_input.text))
            {
                // Moves focus to the password field only after a room number has been typed.
                this.pwd_input.ActivateInputField();
            }            
        }

        public void TextChangeEnd()
        {
            // From here on the typed values are used, and the labels return to their placeholder
            // strings.
            this.useText = true;
            this.numberTxt.text = ClientString.singleton.GetClientString(11034);
            this.pwdTxt.text = ClientString.singleton.GetClientString(11035);
        }

        protected override void CreateImp(object val)
        {
            this.name_input.ActivateInputField();
            string number = LocalRoom.RoomNum;
            string pwd = LocalRoom.RoomPwd;
            if (!string.IsNullOrEmpty(number))
            {
                this.numberTxt.text = number;
            }
            else
            {
                this.numberTxt.text = ClientString.singleton.GetClientString(11034);
            }

            if (!string.IsNullOrEmpty(pwd))
            {
                this.pwdTxt.text = pwd;
            }
            else
            {
                this.pwdTxt.text = ClientString.singleton.GetClientString(11035);
            }
        }

        public void OnConfirmClick()
        {
            string number = string.Empty;
            string pwd = string.Empty;
            if (this.useText)
            {
                number = name_input.text;
                pwd = pwd_input.text;
            }
            else
            {
                number = this.numberTxt.text;
                pwd = this.pwdTxt.text;
            }

            int roomId;
            // A number that does not parse as an int, such as an empty string, shows message box 6
            // and sends nothing.
            if (!int.TryParse(number, out roomId))
            {
                MessageBoxMgr.singleton.ShowSimpleMsgbox(6, false);
                return;
            }

            // A punished player gets the TipoffTipsUI window instead of a join request.
            if (Player.Me.isInPunish())
            {
                UIMgr.singleton.Open("TipoffTipsUI");
            }
            else
            {
                Player.Me.SendR("JoinRoom", roomId, pwd);
            }            
        }

        public void OnCancelClick()
        {
            UIMgr.singleton.Close(window);
        }
    }
}
