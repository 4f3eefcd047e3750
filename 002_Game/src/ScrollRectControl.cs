using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public delegate void AddOnePageCallBack(int startIndex, int count);

/// <summary>
/// Fills a ScrollRect page by page from one hidden item template. setItemNum(pageSize, total)
/// restarts the list: it shows the first page and hides the items past it; each time the view is
/// scrolled to the bottom the next page follows. goList holds the item objects by index, made
/// beside the template when first needed and reused by later lists, and the AddOnePageCallBack
/// fills goList[startIndex .. startIndex + count - 1].
/// </summary>
public class ScrollRectControl : MonoBehaviour
{
    public List<GameObject> goList = new List<GameObject>();

    private ScrollRect mScroll;
    private GameObject mTemplate;
    private AddOnePageCallBack mAddOnePage;
    private int mPageSize = 0;
    private int mTotal = 0;
    private int mShown = 0;

    public void Init(ScrollRect scroll, GameObject template, AddOnePageCallBack addOnePage)
    {
        mScroll = scroll;
        mTemplate = template;
        mAddOnePage = addOnePage;
    }

    public void setItemNum(int pageSize, int total)
    {
        mPageSize = pageSize;
        mTotal = total;
        mShown = 0;
        for (int i = 0; i < goList.Count; i++)
        {
            goList[i].SetActive(false);
        }
        mScroll.verticalNormalizedPosition = 1;
        AddPage();
    }

    private void AddPage()
    {
        int count = System.Math.Min(mPageSize, mTotal - mShown);
        if (count <= 0)
        {
            return;
        }
        while (goList.Count < mShown + count)
        {
            GameObject go = Instantiate(mTemplate) as GameObject;
            go.transform.SetParent(mTemplate.transform.parent, false);
            go.SetActive(false);
            goList.Add(go);
        }
        int start = mShown;
        mShown += count;
        if (mAddOnePage != null)
        {
            mAddOnePage(start, count);
        }
    }

    void Update()
    {
        if (mScroll != null && mShown < mTotal && mScroll.verticalNormalizedPosition <= 0f)
        {
            AddPage();
        }
    }
}
