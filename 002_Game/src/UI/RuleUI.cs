/*
 * Runs the rules window. CreateImp wires five buttons, each opening xinshouyindaoModel for one
 * room type. Start registers the tab buttons so each selects its own index, then fires the first
 * tab so a panel shows by default. SelectButton highlights the tab and shows the panel with the
 * same index.
 */
using UnityEngine.UI;
using Network;
using UI;
using UnityEngine;

namespace Game.UI
{
    public class RuleUI : View
    {
        public Button m_btnSix;
        public Button m_btnNineHuanle;
        public Button m_btnZhuanye;
        public Button m_btnTwelveHuanle;
        public Button m_btnTwelveZhuanye;

        //六人按钮组
        public GameObject[] btns;

        //六人规则说明界面
        public GameObject[] panels;


        protected override void CreateImp(object val)
        {
            m_btnSix.onClick.AddListener(SixOnClick);
            m_btnNineHuanle.onClick.AddListener(NineHuanleOnClick);
            m_btnZhuanye.onClick.AddListener(NineZhuanyeOnClick);
            m_btnTwelveHuanle.onClick.AddListener(TwelveHuanleOnClick);
            m_btnTwelveZhuanye.onClick.AddListener(TwelveZhuanyeOnClick);
        }

        void Start()
        {
            InitView();
        }

        void InitView()
        { 
            RegisterBtn();
            //默认显示第一个按钮界面
            btns[0].GetComponent<Button>().onClick.Invoke();
        }

        void ChangeBtns(int currentBtnIndex)
        {
            for (int i = 0; i < btns.Length; i++)
            {
                // Every tab needs a child at this path, or Find returns null and the call throws.
                btns[i].transform.Find("back/SeclectSpr").gameObject.SetActive(i == currentBtnIndex);
            }

        }

        void RegisterBtn()
        {
            for (int i = 0; i < btns.Length; i++)
            {
                // Copies the index per iteration so each lambda keeps its own value. Capturing i
                // directly would give every button the final loop value.
                int currentBtnIndex = i;

                //********移除旧事件
                btns[i].GetComponent<Button>().onClick.RemoveAllListeners();
                //********添加新事件
                btns[i].GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Runs after RemoveAllListeners, so a button calls SelectButton once per click
                    // even if RegisterBtn runs again.
                    SelectButton(currentBtnIndex);
                });
            }
        }

        public void SelectButton(int currentBtnIndex)
        {
            ChangeBtns(currentBtnIndex);

            // panels and btns share indices, so tab i shows panel i.
            for (int i = 0; i < panels.Length; i++)
            {
                panels[i].SetActive(i == currentBtnIndex);
            }
        }

        private void SixOnClick()
        {
            // The five handlers differ only in the room type they pass.
            CSingleton<xinshouyindaoModel>.Instance.Open(ERoomType.SixXinshou, true);
        }
        private void NineHuanleOnClick()
        {
            CSingleton<xinshouyindaoModel>.Instance.Open(ERoomType.NineHuanle, true);
        }

        private void NineZhuanyeOnClick()
        {
            CSingleton<xinshouyindaoModel>.Instance.Open(ERoomType.NineZhuanye, true);
        }

        private void TwelveHuanleOnClick()
        {
            CSingleton<xinshouyindaoModel>.Instance.Open(ERoomType.TwelveHuanle, true);
        }

        private void TwelveZhuanyeOnClick()
        {
            CSingleton<xinshouyindaoModel>.Instance.Open(ERoomType.TwelveZhuanye, true);
        }


        public void OnCloseClick()
        {
            // Closes this view's window through UIMgr.
            Singleton<UIMgr>.singleton.Close(window);
        }

    }
}
