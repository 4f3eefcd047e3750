/*
 * One row of a picker: shows a CPickerItem's text, remembers its starting font size and switches
 * between that size and 70 when it is the selected row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPickerItem : MonoBehaviour
{
    public Text text;

    public CPickerItem pickerItem;

    int fontSize;

    int id;

    int heigh;

    bool isFinish = false;

    void Start()
    {
       

    }
    /// <summary>
    /// 显示数据
    /// </summary>
    public void SetData(CPickerItem _data, int index)
    {
         // Each call makes the text rect 5 units taller. The row with index 0 starts enlarged.
         text.rectTransform.sizeDelta = text.rectTransform.sizeDelta + new Vector2(0, 5);
         id = _data.id;
        pickerItem = _data;
        text.text = pickerItem.text;
        
        fontSize = text.fontSize;

        heigh = 85;

        isFinish = true;
        if (index == 0)
        {
            SetBig(true);
        }

    }

    public void SetBig(bool isBig)
    {
        if (isBig)
        {
            text.fontSize = 70;
        }
        else
        {
            text.fontSize = fontSize;
        }
    }

    
}
