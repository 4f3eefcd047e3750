/*
 * Extends the UI toggle so that each value change fans out to two private handler lists: one takes
 * only the new state, and the other also takes this toggle's GameObject. The constructor hooks a
 * single dispatcher onto onValueChanged, and the Set, Add and Remove methods edit the lists behind
 * it. Set clears both lists first, so an owner such as a toggle group can claim the toggle
 * outright. Add keeps one copy of each delegate. Two properties show or hide optional red-dot and
 * glow objects.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Bellavan{
	public class UGUIToggle : UnityEngine.UI.Toggle
	{
		public GameObject redDot;
		public GameObject glowEffect;
		/// <summary>
		/// Contains and Remove match delegates by their target and method.
		/// </summary>
		private List<UnityEngine.Events.UnityAction<bool>> mOnValueChanged0 = new List <UnityEngine.Events.UnityAction<bool>>();
		private List<UnityEngine.Events.UnityAction<bool,GameObject>> mOnValueChanged1 = new List <UnityEngine.Events.UnityAction<bool,GameObject>>();
        public UGUIToggle():base()
		{
			this.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<bool>(OnValueChangedHandler));
		}

        public void SetValueChangedCallBack(UnityEngine.Events.UnityAction<bool> handler)
		{
			// Both lists are cleared, so after this call the given handler is the only one that
			// runs, even if two-argument handlers were registered before.
			ClearClickCallBack();
            mOnValueChanged0.Add(handler);
		}
        public void AddValueChangedCallBack(UnityEngine.Events.UnityAction<bool> handler)
		{
            if (!mOnValueChanged0.Contains(handler))
			{
                mOnValueChanged0.Add(handler);
			}
		}
        public void RemoveValueChangedCallBack(UnityEngine.Events.UnityAction<bool> handler)
		{
            if (ContainsValueChangedCallBack(handler))
            {
                mOnValueChanged0.Remove(handler);
            }
		}

        public bool ContainsValueChangedCallBack(UnityEngine.Events.UnityAction<bool> handler)
        {
               return mOnValueChanged0.Contains(handler);
        }

        public void SetValueChangedCallBack(UnityEngine.Events.UnityAction<bool,GameObject> handler)
        {
            ClearClickCallBack();
            mOnValueChanged1.Add(handler);
        }
        public void AddValueChangedCallBack(UnityEngine.Events.UnityAction<bool,GameObject> handler)
        {
            if (!mOnValueChanged1.Contains(handler))
            {
                mOnValueChanged1.Add(handler);
            }
        }
        public void RemoveValueChangedCallBack(UnityEngine.Events.UnityAction<bool,GameObject> handler)
        {
            if (ContainsValueChangedCallBack(handler))
            {
                mOnValueChanged1.Remove(handler);
            }
        }
        
        public bool ContainsValueChangedCallBack(UnityEngine.Events.UnityAction<bool,GameObject> handler)
        {
               return mOnValueChanged1.Contains(handler);
        }
				
		public void ClearClickCallBack()
		{
			mOnValueChanged0.Clear();
            mOnValueChanged1.Clear();
		}
		
		/// <summary>
		/// Bool-only handlers run first, in the order they were added, and then the two-argument
		/// ones get the same state plus this GameObject. The count is read before each loop, so a
		/// handler added during dispatch waits until the next change.
		/// </summary>
		private void OnValueChangedHandler(bool state)
		{
            if(mOnValueChanged0!=null)
            {
                int listCount = mOnValueChanged0.Count;
                for (int i = 0; i < listCount; i++)
                {
                    mOnValueChanged0[i].Invoke(state);
                }
            }
            if(mOnValueChanged1!=null)
            {
                int listCount = mOnValueChanged1.Count;
                for (int i = 0; i < listCount; i++)
                {
                    mOnValueChanged1[i].Invoke(state,gameObject);
                }
            }

		}

		public bool redDotVisible
		{
			get
			{
				// Reports activeSelf, the object's own flag, so it can be true while a parent is
				// hidden. With no red dot assigned it reads false, and writes are ignored.
				if (redDot != null)
				{
					return redDot.activeSelf;
				}
				else
				{
					return false;
				}
			}
			set
			{
				if (redDot != null)
				{
					redDot.SetActive(value);
				}
			}
		}

		public bool glowEffectVisible
		{
			get
			{
				if (glowEffect != null)
				{
					return glowEffect.activeSelf;
				}
				else
				{
					return false;
				}
			}
			set
			{
				if (glowEffect != null)
				{
					glowEffect.SetActive(value);
				}
			}
		}
	}
}
