/*
 * A scrolling wheel picker. initPickerItem fills objParent with three blank rows, one row per data
 * item keyed by index in dicItem, and three more blank rows. Update enlarges the row nearest the
 * current scroll offset; calSpeedIE polls that offset and, once scrolling has nearly stopped,
 * hands over to calPosIE, which tweens the content onto the nearest multiple of PickerItemHeigh
 * and restarts polling. getItem maps the offset back to an entry of dicItem.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class UIPicker : MonoBehaviour
 
{
    public GameObject objParent;

    public GameObject m_objItem;

    public RectTransform viewPort;

    [HideInInspector]
    public Dictionary<int, UIPickerItem> dicItem = new Dictionary<int, UIPickerItem>();

    private float heigh;

    private float zeroPos;

    private ScrollRect rect;

    /// <summary>
    /// Row pitch in local units; a remainder of 42 or more rounds up to the next row.
    /// </summary>
    public const int PickerItemHeigh = 85;

    private System.Action<CPickerItem> m_action;

    private EPickerType ePickerType;

    /// <summary>
    /// Number of blank rows placed before and after the data rows.
    /// </summary>
    private int deaultNum = 3;

    int lastIndex = -1;

    bool isRunCalPos = false;

    void Start()
    {
        rect = this.gameObject.GetComponent<ScrollRect>();
        m_objItem.SetActive(false);

    }

    /// <summary>
    /// Rounds the content offset to the nearest row. Example: y = 130 gives id 1 with remainder 45,
    /// which rounds up to 2. The new row is enlarged and the previous one shrunk; padding rows are
    /// not in dicItem and are skipped.
    /// </summary>
    void Update()
    {
        int id = (int)(objParent.transform.localPosition.y / PickerItemHeigh);
        int residue = (int)(objParent.transform.localPosition.y % PickerItemHeigh);
       

        if (residue > 42)
        {
            id++;
        }

        if (id != lastIndex)
        {
            UIPickerItem tItem;

            if (dicItem.TryGetValue(id, out tItem))
            {   
                tItem.SetBig(true);
            }

            if (lastIndex != -1)
            {
                UIPickerItem lastItem;
                if (dicItem.TryGetValue(lastIndex, out lastItem))
                {
                    
                    lastItem.SetBig(false);
                }
                else
                {
                    lastIndex = -1;
                    
                }
                
            }
            lastIndex = id;
        }


        

       
    }

    public void initPickerItem(List<CPickerItem> list, System.Action<CPickerItem> action = default(System.Action<CPickerItem>), EPickerType pickType = EPickerType.City)
    {
        // clear runs first; at the end the action is called once right away with the row under the
        // offset, and polling starts with zeroPos at 0.
        clear();
        ePickerType = pickType;
        m_action = action;

        Vector2 size = objParent.GetComponent<RectTransform>().sizeDelta;

        CreateDaufult();

        for (int i = 0; i < list.Count; i++)
        {

            GameObject obj = GameObject.Instantiate(m_objItem);

            obj.transform.SetParent(objParent.transform);

            obj.transform.localPosition = Vector3.zero;

            obj.transform.localScale = Vector3.one;

            UIPickerItem pickerItemUI = obj.GetComponent<UIPickerItem>();

            obj.SetActive(true);

            pickerItemUI.SetData(list[i], i);
            dicItem.Add(i, pickerItemUI);
        }

        CreateDaufult();

        zeroPos = 0;
        StartCoroutine("calSpeedIE");

        if (m_action != null)
        {
            m_action(getItem());
        }

    }

    private void CreateDaufult()
    {
        for (int i = 0; i < deaultNum; i++)
        {
            GameObject obj = GameObject.Instantiate(m_objItem);

            obj.transform.SetParent(objParent.transform);

            obj.transform.localPosition = Vector3.zero;

            obj.transform.localScale = Vector3.one;

            obj.transform.FindChild("Text").GetComponent<Text>().text = string.Empty;

            obj.SetActive(true);
        }
    }

    //清空数据 
    public void clear()
    {
        // Empties the index map, stops scroll inertia and destroys the rows.
        dicItem.Clear();

        if (rect != null)
            rect.StopMovement();

        if (objParent != null)
            destroyAllChild(objParent.transform);
    }

    float getZero(Transform t, float heigh)
    {
        Vector2 size = t.GetComponent<RectTransform>().sizeDelta;      
   
        float pos = t.localPosition.y - (heigh - size.y) / 2;
        return pos;
    }

    /// <summary>
    /// Waits 0.5 s, then every 0.3 s compares offsets. A move under 10 units either way, or no move
    /// while off a row boundary, counts as settling: snapping starts, this poll stops and City
    /// pickers report the current item. isRunCalPos keeps a second snap from starting before
    /// calPosIE finishes.
    /// </summary>
    IEnumerator calSpeedIE()
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            float lastY = objParent.transform.localPosition.y;
            yield return new WaitForSeconds(0.3f);
            if ((objParent.transform.localPosition.y - lastY < 10f && objParent.transform.localPosition.y - lastY > 0) || (objParent.transform.localPosition.y - lastY > -10f && objParent.transform.localPosition.y - lastY < 0)
                || (objParent.transform.localPosition.y == lastY && calPostion() != 0))
            {
                if (!isRunCalPos)
                {
                    isRunCalPos = true;
                    StartCoroutine("calPosIE");
                    StopCoroutine("calSpeedIE");

                    if (ePickerType == EPickerType.City && m_action != null)
                    {
                        m_action(getItem());
                    }
                    
                }
            }
        }
    }

    //计算需要调整的位置
    float calPostion()
    {
        // Returns how far to move to land on a row. Example: offset 130 leaves 45, so +40 to 170;
        // offset 100 leaves 15, so -15 to 85. C# % keeps the sign, so offset -20 gives +20, back
        // to 0.
        float chazhi = objParent.transform.localPosition.y - this.zeroPos;
        float x = (chazhi % PickerItemHeigh);

        if (x >= 42f)
        {
            float o = PickerItemHeigh - x;
            return o;
        }

        return (-x);
    }

    /// <summary>
    /// Tweens for 0.1 s and waits the same time before allowing another snap and restarting the
    /// poll.
    /// </summary>
    IEnumerator calPosIE()
    {
        float o = calPostion();
        o = objParent.transform.localPosition.y + o;

        objParent.transform.DOLocalMoveY(o, 0.1f);

        yield return new WaitForSeconds(0.1f);
        isRunCalPos = false;
        StartCoroutine("calSpeedIE");
    }

    /// <summary>
    /// Same rounding as calPostion, relative to zeroPos, with no clamping.
    /// </summary>
    public int getID()
    {
        float chazhi = objParent.transform.localPosition.y - this.zeroPos;
        int n = (int)(chazhi / PickerItemHeigh);
        float x = (chazhi % PickerItemHeigh);

        if (x >= 42f)
        {
            return n + 1;
        }

        return n;
    }

    /// <summary>
    /// Negative offsets clamp to row 0. When rounding up would pass the last key, n becomes Count -
    /// 2 so the last entry is returned. Example: 5 items at offset 400 give n 4 and remainder 60; n
    /// + 1 = 5 is out of range, so n = 3 and dicItem[4] comes back. With no match, an error is
    /// logged and null returned.
    /// </summary>
    public CPickerItem getItem()
    {
        float chazhi = objParent.transform.localPosition.y - this.zeroPos;
        int n = (int)(chazhi / PickerItemHeigh);
        float x = (chazhi % PickerItemHeigh);
        if (n < 0)
        {
            n = 0;
        }
        if (x >= 42f)
        {
            if (n+1 >= dicItem.Count)
            {
                n = dicItem.Count - 2;
            }
            if (n + 1 >= 0)
                return dicItem[(n + 1)].pickerItem;
        }
        
        UIPickerItem tItem;

        if (dicItem.TryGetValue(n, out tItem))
        {
            return tItem.pickerItem;
        }
        Debug.LogError("key:"+n+"    不存在");
        return null;

    }

    /// <summary>
    /// Starts at index 1, so child 0 of objParent is kept. Unity destroys the objects at the end of
    /// the frame, not at once.
    /// </summary>
    public void destroyAllChild(Transform p)
    {
        for (int i = 1; i < p.childCount; i++)
        {
            Destroy(p.GetChild(i).gameObject);
        }
    }
}
