/*
 * Runs a phone number plus SMS code login form: it restores the last area and number, asks
 * DrabeViaTool for a code, and then logs in with that code. The area row (mobileCode) is the
 * shared state. It is loaded by ShowAreaCode from mobileAreaId, and both send and login use its
 * code as a prefix to the typed number. The send button's state and countdown text come from
 * GameMain.singleton.drabevia_sms_send_time. ResfreshBtn runs again after a send and whenever a
 * "DrabeViaSmsLogin" event arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Game.UI
{
	public class HuJiaoSmsLoginUI : View
	{
	    [SerializeField]
	    private InputField txtMobile;
	    [SerializeField]
	    private InputField txtCode;
	    [SerializeField]
	    private Text codeNum;
	    [SerializeField]
	    private Text codeName;

	    /// <summary>
	    /// The table row for the current area; it stays null if the lookup failed, and the send and
	    /// login handlers then do nothing.
	    /// </summary>
	    private mobileCode_TableItem_s mobileCode;
	    private int mobileAreaId;
	    /// <summary>
	    /// The full number that was sent, built as area code followed by the typed digits.
	    /// </summary>
	    private string mobile = string.Empty;
	    [SerializeField]
	    private GameObject enableClickObj;
	    [SerializeField]
	    private GameObject disableClickObj;
	    [SerializeField]
	    private Text remindTimeTxt;
	    [SerializeField]
	    private Button btnSendSms;
	    [SerializeField]
	    private Button btnLogin;

		

		protected override void CreateImp(System.Object val)
		{
			base.CreateImp(val);
	        mobileAreaId = DrabeViaTool.singleton.GetSmsArea();
	        txtMobile.text = DrabeViaTool.singleton.GetSmsNumber();
	        // If the saved area id has no table row, the method stops here, so the buttons and the
	        // countdown text are left as they were in the prefab.
	        if (!ShowAreaCode())
	        {
	            return;
	        }
	        ResfreshBtn();

	        OnTextChange();
		}

	    void ResfreshBtn()
	    {
	        enableClickObj.SetActive(EnableClickSms);
	        disableClickObj.SetActive(!EnableClickSms);
	        btnSendSms.enabled = EnableClickSms;
	        // Clamping at 0 keeps the countdown text from showing a negative number once the timer
	        // has run out.
	        remindTimeTxt.text = ClientString.singleton.GetClientString(31014, Math.Max(GameMain.singleton.drabevia_sms_send_time, 0));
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

	    /// <summary>
	    /// Login is only clickable when both the number and the code are non-empty; the send button
	    /// does not depend on this.
	    /// </summary>
	    public void OnTextChange()
	    {
	        btnLogin.interactable = !string.IsNullOrEmpty(txtMobile.text)
	                                    && !string.IsNullOrEmpty(txtCode.text);
	    }

	    public void OnClickGetMobileCode()
	    {
	        if (string.IsNullOrEmpty(txtMobile.text))
	        {
	            MessageBoxMgr.singleton.ShowSimpleMsgbox(25);
	            return;
	        }
	        if (mobileCode == null)
	        {
	            return;
	        }
	        // For example, area code "44" and typed "7000" give "447000"; no separator is
	        // inserted.
	        mobile = string.Format("{0}{1}", mobileCode.code, txtMobile.text);
	        // An empty return means the request succeeded; any other text is shown to the user as
	        // the error message.
	        string ret = DrabeViaTool.singleton.GetMobiCode(mobile);
	        if (!string.IsNullOrEmpty(ret))
	        {
	            MessageBoxMgr.singleton.ShowSimpleMsgbox(0, string.Empty, ret);
	        }
	        else
	        {
	            GameMain.singleton.SendDrabeViaSms();
	            ResfreshBtn();
	        }
	    }
	    public void OnClickSmsLogin()
	    {
	        if (string.IsNullOrEmpty(txtMobile.text))
	        {
	            MessageBoxMgr.singleton.ShowSimpleMsgbox(25);
	            return;
	        }

	        if (string.IsNullOrEmpty(txtCode.text))
	        {
                MessageBoxMgr.singleton.ShowSimpleMsgbox(30);
	            return;
	        }
	        if (mobileCode == null)
	        {
	            return;
	        }
	        mobile = string.Format("{0}{1}", mobileCode.code, txtMobile.text);

	        string ret = string.Empty;
	        string errCode = string.Empty;
	        DrabeViaUser user = DrabeViaTool.singleton.SmsLogin(mobile, txtCode.text, mobileCode.name, mobileCode.code, ref ret, ref errCode);
	        // A non-empty message or a null user counts as failure; if user is null and ret is
	        // empty, an empty message box is shown.
	        if (!string.IsNullOrEmpty(ret) || user == null)
	        {
	            MessageBoxMgr.singleton.ShowSimpleMsgbox(0, string.Empty, ret);
	            return;
	        }

	        // Only the typed number is saved, without the area code, together with the area table
	        // id, so that CreateImp can restore both next time.
	        DrabeViaTool.singleton.SaveSmsNumber(txtMobile.text, mobileCode.id);

	        DrabeViaTool.singleton.SaveLoginData(user.token, user.uid);
	        Close();
	    }
	    public void OnClickClose()
	    {
	        Close();
	    }
	    public void OnClickSelectArea()
	    {
	        UIMgr.singleton.Open("chosenunber", mobileAreaId);
	    }
	    public override void OnEvent(string sevent, object obj)
	    {
	        base.OnEvent(sevent, obj);
	        if (sevent == "SelectMobileAreaCode")
	        {
	            int id = 0;
	            // The payload is parsed from its string form, so either an int or a numeric string
	            // is accepted; anything else is ignored.
	            if (obj != null && int.TryParse(obj.ToString(), out id))
	            {
	                mobileAreaId = id;
	                ShowAreaCode();
	            }
	        }
	        else if (sevent == "DrabeViaSmsLogin")
	        {
	            int id = 0;
	            // The parsed id is not used; any payload that parses as an int only triggers a
	            // button refresh.
	            if (obj != null && int.TryParse(obj.ToString(), out id))
	            {
	                ResfreshBtn();
	            }
	        }
	    }


	    /// <summary>
	    /// True once the send timer is zero or negative, meaning another code may be requested.
	    /// </summary>
	    public bool EnableClickSms { get { return GameMain.singleton.drabevia_sms_send_time <= 0; } }

	    
	}

}
