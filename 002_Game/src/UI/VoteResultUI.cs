/*
 * Hosts a scrollable vote summary built under content, and the popup hides when clicked.
 */
using UnityEngine;
using Game.UI;
using UnityEngine.UI;

namespace Game.UI
{
    public class VoteResultUI : MonoBehaviour
    {
        public ScrollRect scroll_view;
        public Transform content;

        // Use this for initialization
        void Start()
        {
            // Rebuilds the scroll view's post-layout state once, when the component first starts.
            scroll_view.Rebuild(CanvasUpdate.PostLayout);
        }
	
        // Update is called once per frame
        void Update()
        {
		
        }

        public void OnClick()
        {
            this.gameObject.SetActive(false);
        }

        public void ResetPos()
        {
            // A value of 1 scrolls back to the top of the list.
            scroll_view.verticalNormalizedPosition = 1f;
        }
    }
}
