/*
 * A photo wall view: on start it hooks the close button to Close and calls OpenPick, whose body is
 * empty; it also binds a native _GetPhotoControl function linked into the player.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Game;
using System.Runtime.InteropServices;

namespace Game.UI
{
	//相册界面
	public class PhotoWallUI : View
	{
        public Button m_btnClose;


        [DllImport("__Internal", EntryPoint="_GetPhotoControl")]
        static extern void _GetPhotoControl(int index);

		void Start()
		{
            m_btnClose.onClick.AddListener(CloseOnClick);
            OpenPick ();
		}

        void CloseOnClick()
        {
            Close();
        }
		
		public  void OpenPick()
		{
		    
		}
	}

}
