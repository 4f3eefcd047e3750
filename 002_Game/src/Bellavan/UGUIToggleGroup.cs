/*
 * Tracks which toggle in toggleList is the current tab and reports changes through a tab-change
 * delegate and an all-closed delegate. updateSelect and AddToggle replace each toggle's callbacks
 * with doClick, which turns value changes into an index. updateSelect, run once from Awake unless
 * setHasAwake came first, picks the starting tab, and ForceSetIndex selects a tab from code. The
 * reSelected flag lets the tab that is already current raise the tab-change handler again. A
 * _currentTabIndex of -1 means no tab is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Bellavan {
	public class UGUIToggleGroup:ToggleGroup
	{
		public List<UGUIToggle> toggleList;
		private TabChangeHandler _tabChangeHandler;
		private int _currentTabIndex = -1;
		private AllTabCloseHandler _allTabCloseHandler;

		private bool selectDefault;
		private bool reSelected;
		private bool hasAwake;
		public UGUIToggleGroup()
		{
		}

		public TabChangeHandler TabChangeHandler
		{
			get
			{
				return _tabChangeHandler;
				
			}
			set
			{
				_tabChangeHandler = value;
			}
		}

		void Awake()
		{
			if (hasAwake)
			{
				return;
			}
			hasAwake = true;
			updateSelect();
		}

		public void setHasAwake()
		{
			hasAwake = true;
		}

		public  void updateSelect()
		{
			// With selectDefault set, the first toggle that is already on becomes current; if none
			// is on, toggle 0 is turned on. For example, [off, on, off] gives index 1. Without
			// selectDefault the loop never breaks and turns every toggle off.
			if (_currentTabIndex == -1)
			{
				bool hasSelected = false;
				for(int i = 0; i < toggleList.Count;i++)
				{
					if (toggleList[i].isOn && selectDefault)
					{
						_currentTabIndex = i;
						hasSelected = true;
						break;
					}
					else if (!selectDefault)
					{
						toggleList[i].isOn = false;
					}
				}
				if (selectDefault && !hasSelected && toggleList.Count>0)
				{
					_currentTabIndex = 0;
					toggleList[0].isOn = true;

				}	
			}
			for(int i = 0; i < toggleList.Count; i++)
			{
				removeAllListener(toggleList[i]);
				toggleList[i].SetValueChangedCallBack(doClick);
			}
			
			//if toggles are selected
			if (_currentTabIndex != -1)
			{
				for(int i = 0; i < toggleList.Count; i++)
				{
					if (i == _currentTabIndex)
					{
						if (!toggleList[i].isOn)
						{
							toggleList[i].isOn = true;
							
						}
						// When the toggle was switched on just above, doClick sees the unchanged
						// index and returns unless reSelected is set. So this doSet is what raises
						// the tab-change handler, and it does so also when the toggle was already
						// on.
						doSet();
					}
					else
					{
						toggleList[i].isOn = false;
					}
				}
			}
			
		}

		public void SetIndexWithCallBack(int indexv)
		{
			if(!hasAwake)
			{
				_currentTabIndex = indexv;
				updateSelect();
			}
			else
			{
				ForceSetIndex = indexv;
			}
		}

		public void RefreshCurrent()
		{
			if (_currentTabIndex != -1)
			{
				ForceSetIndex = _currentTabIndex;
			}
			else if (toggleList != null && toggleList.Count > 0)
			{
				ForceSetIndex = 0;
			}
		}

		public int index
		{
			get
			{
				return _currentTabIndex;
			}
		}

		private int ForceSetIndex
		{
            set
			{
				for(int i = 0; i < toggleList.Count; i++)
				{
					if (value == i)
					{
						if (!toggleList[i].isOn)
						{
							// reSelected is forced true while the toggle is switched on, so
							// doClick raises the handler even when value equals the current index.
							// The caller's setting is then restored. An out-of-range value turns
							// every toggle off.
							bool temp = reSelected;
                            reSelected = true;
							toggleList[i].isOn = true;
							reSelected = temp;
						}
						else
						{
							doSet();
						}
					}
					else
					{
						toggleList[i].isOn = false;
					}
				}
			}
		}

        public AllTabCloseHandler AllTabCloseHandler
        {
            set
            {
                _allTabCloseHandler = value;
                if (toggleList!=null&&toggleList.Count>0)
                {
                    toggleList[0].group.allowSwitchOff = true;
                }
            }
        }

		public bool SelectDefault
		{
			set
			{
				selectDefault = value;
			}
		}

		public bool ReSelected
		{
			set
			{
				reSelected = value;
			}
		}

		private void doSet()
        {
            for(int i = 0; i < toggleList.Count; i++)
            {
                if (toggleList[i].isOn)
                {
                    _currentTabIndex = i;
                    if (_tabChangeHandler != null)
                        _tabChangeHandler(i);
                    break;
                }
			}
		}

        private void doClick(bool state)
        {
            // A toggle turning off counts as closing all tabs only if no toggle remains on, and
            // the index then resets to -1. For a toggle turning on, the first toggle that is on is
            // taken as the new tab.
            if (!state)
            {
                bool hasOne = false;
                for(int i = 0; i < toggleList.Count; i++)
				{
					if (toggleList[i].isOn)
					{
						hasOne = true;
						break;
					}
				}
				if (!hasOne)
				{
					_currentTabIndex = -1;
					if (_allTabCloseHandler != null)
					{
						_allTabCloseHandler();
					}
				}
			}
			else
			{
                for (int i = 0; i < toggleList.Count; i++)
				{
					if (toggleList[i].isOn)
					{
						if (_currentTabIndex == i && !reSelected)
						{
							return;
						}
						_currentTabIndex = i;
						if (_tabChangeHandler != null)
							_tabChangeHandler(i);
						break;
					}
				}
			}
		}

		public void ClearToggleList()
		{
			if (toggleList != null)
			{
				for (int i = 0; i < toggleList.Count; i++)
				{
					removeAllListener(toggleList[i]);
				}
				toggleList.Clear();
			}
			_currentTabIndex = -1;
		}

		public void AddToggle(UGUIToggle toggle,bool IsChooseFirst = false)
		{
			if (toggleList == null)
			{
				toggleList = new List<UGUIToggle>();
			}
			removeAllListener(toggle);
			toggle.SetValueChangedCallBack(doClick);
			// The toggle joins the list only after this, so the doClick fired by turning it on
			// finds an empty list and leaves the index unchanged.
			if (IsChooseFirst && toggleList.Count == 0)
			{
				toggle.isOn = true;
			}
			toggleList.Add(toggle);
            toggle.group = this;
		}

        private void removeAllListener(UGUIToggle tg)
		{
			tg.ClearClickCallBack();
		}

		public void UnSelectAll(bool forceCallBack = false)
		{
			if (toggleList != null && toggleList.Count > 0)
			{
				toggleList[0].group.allowSwitchOff = true;
			}
			for(int i = 0; i < toggleList.Count; i++)
			{
				if (toggleList[i].isOn)
				{
					toggleList[i].isOn = false;
					// Turning an on toggle off fires doClick(false), which itself raises the
					// all-closed handler once none is on. So forceCallBack only adds a call when
					// nothing was on to begin with.
					forceCallBack = false;
				}
			}
			_currentTabIndex = -1;
			if (forceCallBack && _allTabCloseHandler != null)
			{
				_allTabCloseHandler();
				
			}
		}
	}
}
