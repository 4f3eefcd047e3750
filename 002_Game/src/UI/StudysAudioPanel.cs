/*
 * Switches tutorial sections by tab. Start gives each button a listener that selects its own
 * index, then fires the first button. ChangeBtns lights the selected tab's "seclectSpr" child and
 * shows the panel at the same index.
 */
using UnityEngine;
using UI;

namespace Game.UI
{
    public class StudysAudioPanel : View
    {
        public GameObject[] btns;
        public GameObject[] panels;
        protected override void CreateImp(object val)
        {

        }
        void Start()
        {
            InitView();
        }

        void InitView()
        {
            RegisterBtn();
            //默认显示第一个按钮界面
            btns[0].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        }
        void RegisterBtn()
        {
            for (int i = 0; i < btns.Length; i++)
            {
                // A per-iteration copy keeps each button bound to its own index rather than the
                // final loop value.
                int currentBtnIndex = i;

                //********移除旧事件
                btns[i].GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                //********添加新事件
                btns[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    SelectButton(currentBtnIndex);
                });
            }
        }

        public void SelectButton(int currentBtnIndex)
        {
            ChangeBtns(currentBtnIndex);
        }

        void ChangeBtns(int currentBtnIndex)
        {
            // Indexes panels by the button index, so panels needs at least as many entries as btns
            // or the loop throws.
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].transform.Find("seclectSpr").gameObject.SetActive(i == currentBtnIndex);
                panels[i].SetActive(i == currentBtnIndex);
            }

        }
    }
}
