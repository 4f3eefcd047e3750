/*
 * Shows one rule panel at a time. SelectButton activates the panel at the given index, hides the
 * rest and remembers the index. OnPanelCloseBtn hides the remembered panel.
 */
using UnityEngine;
using UI;
using UnityEngine.UI;

namespace Game.UI
{
    public class RuleAudioPanel : View
    {
        //规则页面按钮组
        public Button[] ruleBtns;
        //规则页面组
        public GameObject[] rulePanels;
        protected override void CreateImp(object val)
        {

        }
        void Start()
        {
            InitView();
        }

        /// <summary>
        /// Starts at 0, so closing before any selection hides the first panel.
        /// </summary>
        int currentPanelIndex;
        void InitView()
        {
            RegisterBtn();
        }

        void RegisterBtn()
        {
            for (int i = 0; i < ruleBtns.Length; i++)
            {
                int currentBtnIndex = i;
               
            }
        }

        public void SelectButton(int currentBtnIndex)
        {
            currentPanelIndex = currentBtnIndex;


            for (int i = 0; i < rulePanels.Length; i++)
            {
                rulePanels[i].SetActive(i == currentBtnIndex);
            }
        }

        //关闭按钮
        public void OnPanelCloseBtn()
        {
            // Throws when rulePanels is empty or the remembered index is past its end.
            rulePanels[currentPanelIndex].SetActive(false);
        }
    }
}
