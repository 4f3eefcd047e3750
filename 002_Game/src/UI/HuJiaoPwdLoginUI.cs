/*
 * Phone-and-password login view. CreateImp restores the saved area id and number from
 * DrabeViaTool, shows that area's code and name, and hides the image-captcha block. Choosing
 * another area opens chosenunber, whose SelectMobileAreaCode broadcast updates mobileAreaId here.
 * OnClickMobileLogin validates the fields, prefixes the number with the area code and calls
 * DrabeViaTool.Login; the returned status decides between captcha, SMS redirect or an error. On
 * success the number, area and token are saved and the view closes.
 */
using Game;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DateTime = System.DateTime;
namespace Game.UI
{
    public class HuJiaoPwdLoginUI : View
    {
        [SerializeField] InputField txtMobile;
        [SerializeField] InputField txtPassward;
        [SerializeField] InputField txtImageCode;

       [SerializeField]RawImage imageCode;
       [SerializeField] GameObject codeObj;
       [SerializeField] Text codeNum;
        [SerializeField] Text codeName;
       [SerializeField] Button btnLogin;
        private mobileCode_TableItem_s mobileCode;
       private int mobileAreaId;
       private string mobile = string.Empty;

        protected override void CreateImp(object val)
        {
            base.CreateImp(val);
             mobileAreaId = Singleton<DrabeViaTool>.singleton.GetMobileArea();
            string mobileNumber = Singleton<DrabeViaTool>.singleton.GetMobileNumber();
            if(!string.IsNullOrEmpty(mobileNumber))
            {
                txtMobile.text = mobileNumber;
            }
            // If the saved area id has no table row, the captcha block and the login button keep
            // their scene state.
            if(!ShowAreaCode())
            {
                return;
            }
            codeObj.SetActive(false);
           
            OnTextChange();
        }

        public void OnTextChange()
        {
            // Login is enabled only when both mobile and password are filled; the captcha field is
            // checked at click time instead.
            btnLogin.interactable = !string.IsNullOrEmpty(txtMobile.text) && !string.IsNullOrEmpty(txtPassward.text);
        }

        bool ShowAreaCode()
        {
            mobileCode = TableMgr.singleton.mobileCode.GetItemByID(mobileAreaId);
            if (mobileCode == null)
            {
                MyLog.LogError("HuJiaoPwdLoginUI TableMgr.singleton.mobileCode==null,id={0}", mobileAreaId);
                return false;
            }

            codeNum.text = mobileCode.code;
            codeName.text = mobileCode.name;
            return true;
        }

        public void OnClickMobileLogin()
        {
            if(string.IsNullOrEmpty(txtMobile.text))
            {
                Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(25,false);
                return;
            }
            
            if(string.IsNullOrEmpty(txtPassward.text))
            {
                Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(26, false);
                return;
            }

            // The captcha is required only after RefreshImage has made the block visible.
            if (codeObj.activeSelf && string.IsNullOrEmpty(txtImageCode.text))
            {
                Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(27,false);
                return;
            }
            
            if(mobileCode == null)
            {
                return;
            }

            // The code and number are joined with no separator, e.g. code "1" and number "2345"
            // give "12345". mobile is kept for later captcha requests.
            mobile = string.Format("{0}{1}", mobileCode.code, txtMobile.text);
            string msg = string.Empty;
            string status = string.Empty;

            DrabeViaUser user = Singleton<DrabeViaTool>.singleton.Login(mobile, txtPassward.text, ref msg, ref status, txtImageCode.text.Trim());
            // A captcha status shows message 28 while the block is still hidden, and Login's own
            // msg once it is visible. Either way a new image is fetched and the block is shown.
            if(Singleton<DrabeViaTool>.singleton.ShowImageCode(status))
            {
                if(!codeObj.activeSelf)
                {
                    Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(28,false);
                }
                else
                {
                    Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(0,string.Empty,msg,false);
                }
                RefreshImage();
                return;
            }

            if(Singleton<DrabeViaTool>.singleton.IsNeedSmsLogin(status))
            {
                 Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(29,false);
                return;
            }
            // Any non-empty msg counts as failure even if a user came back; a visible captcha is
            // renewed before the message.
            if(!string.IsNullOrEmpty(msg) || user == null)
            {
                 if (codeObj.activeSelf)
                {
                    RefreshImage();
                }
                Singleton<MessageBoxMgr>.singleton.ShowSimpleMsgbox(0,string.Empty,msg,false);
                return;
            }

            Singleton<DrabeViaTool>.singleton.SaveMobileNumber(txtMobile.text, mobileCode.id);
            Singleton<DrabeViaTool>.singleton.SaveLoginData(user.token, user.uid);

            Close();
        }

        void RefreshImage()
        {
            // The captcha URL is requested for mobile, the area-prefixed number from the latest
            // login attempt.
            string imageUrl=Singleton<DrabeViaTool>.singleton.GetCaptcha(mobile);
            StartCoroutine(Loadimage(imageUrl));
            codeObj.SetActive(true);
        }

        public IEnumerator Loadimage(string url)
        {
            using (WWW www = new WWW(url))
            {
                // Yielding the WWW waits for the download before the texture is assigned; the
                // using block disposes it afterwards.
                yield return www;

                imageCode.texture = www.texture;
            }
        }

        public void OnClickChangeImage()
        {
            RefreshImage();
        }

        public void OnClickClose()
        {
            this.Close();
        }

        public void OnClickSmsLogin()
        {
            Singleton<UIMgr>.singleton.Open("HuJiaoSmsLogin", null);
        }

        public void OnClickSelectArea()
        {
            Singleton<UIMgr>.singleton.Open("chosenunber", mobileAreaId);
        }

        public override void OnEvent(string sevent, object obj)
        {
            base.OnEvent(sevent, obj);
            if(sevent == "SelectMobileAreaCode")
            {
                int id = 0;
                // Non-integer payloads are ignored. For an unknown id, ShowAreaCode sets
                // mobileCode to null, so later login clicks return silently.
                if(obj != null && int.TryParse(obj.ToString(), out id))
                {
                    mobileAreaId = id;
                    ShowAreaCode();
                }
            }
        }
    }
}
