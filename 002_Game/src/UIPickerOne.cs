/*
 * A popup combining a province wheel, a city wheel and a sex wheel. popProvince shows the first
 * two wheels and fills the first from the address table; popCity fills the second with the cities
 * of a chosen province; popSex shows only the sex wheel. Confirm reads the item under the active
 * wheel, passes it to the stored callback and hides the popup, clearing all three wheels.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Game;

public class UIPickerOne : MonoBehaviour
 
{
    public UIPicker firstPicker;

    public UIPicker secondPicker;

    public UIPicker sexPicker;

    public Button m_btnConfirm;

    public Button m_btnCancel;

    public Button m_btnMask;

    /// <summary>
    /// Callback fired on confirm; set by initSecondPickerItem, popCity and popSex, not by
    /// popProvince.
    /// </summary>
    private System.Action<CPickerItem> action;

    private EPickerType ePickerType;

	// Use this for initialization
	void Start () 
    {
        m_btnConfirm.onClick.AddListener(ConfirmBtnOnClick);

        m_btnCancel.onClick.AddListener(CancelBtnOnClick);

        // Tapping the mask confirms rather than cancels.
        m_btnMask.onClick.AddListener(ConfirmBtnOnClick);

	}

    /// <summary>
    /// The callback goes only to the first wheel, which reports its current item on init and
    /// whenever it settles.
    /// </summary>
    public void initFirstPickerItem(List<CPickerItem> list, System.Action<CPickerItem> _action, EPickerType pickType = EPickerType.City)
    {
        firstPicker.initPickerItem(list, _action, pickType);
    }

    public void initSecondPickerItem(List<CPickerItem> list, System.Action<CPickerItem> _action = default(System.Action<CPickerItem>), EPickerType pickType = EPickerType.City)
    {
        action = _action;
        secondPicker.initPickerItem(list, _action, pickType);
    }

    #region 按钮事件

    public void ConfirmBtnOnClick()
    {
        CPickerItem tItem = null;

        // Sex mode reads sexPicker; every other mode reads secondPicker.
        if (ePickerType == EPickerType.Sex)
        {
            tItem = sexPicker.getItem();
        }
        else
        {
            tItem = secondPicker.getItem();
        }
        Debug.Log("getitem:" + tItem.text);
        
        if (action != null)
        {
            action(tItem);
        }

        Close();

    }

    public void CancelBtnOnClick()
    {
        Close();
    }

    #endregion

    #region 接口

    public void popProvince(System.Action<CPickerItem> _action)
    {
         ePickerType = EPickerType.City;
        // Hides all wheels, then shows the province and city wheels; the city wheel stays empty
        // until popCity.
        Clear();

        firstPicker.gameObject.SetActive(true);
        secondPicker.gameObject.SetActive(true);
        initFirstPickerItem(getProvinceList(), _action, EPickerType.City);
        

    }

    public void popCity(CPickerItem province, System.Action<CPickerItem> _action)
    {
        // Does not change ePickerType or which wheels are visible.
        initSecondPickerItem(getCityListByID(province), _action, EPickerType.City);
        
    }

    public void popSex(System.Action<CPickerItem> _action = default(System.Action<CPickerItem>))
    {
        ePickerType = EPickerType.Sex;
        Clear();

        // Two fixed entries with ids 0 and 1.
        List<CPickerItem> list = new List<CPickerItem>(); 

        CPickerItem tItem0 = new CPickerItem();
        tItem0.id = 0;
        tItem0.text = "女";

        CPickerItem tItem1 = new CPickerItem();
        tItem1.id = 1;
        tItem1.text = "男";

        list.Add(tItem0);
        list.Add(tItem1);
 
         action = _action;

         sexPicker.transform.parent.gameObject.SetActive(true);
         sexPicker.initPickerItem(list,_action,EPickerType.Sex);

    }

    void Clear()
    {
        firstPicker.gameObject.SetActive(false);
        secondPicker.gameObject.SetActive(false);
        sexPicker.transform.parent.gameObject.SetActive(false);
    }

    public List<CPickerItem> getProvinceList()
    {
        // Rows with an empty address are skipped. id is the table key, which getCityListByID
        // matches against a row's id2; itemID is the row's own id field as text.
        List<CPickerItem> tList = new List<CPickerItem>();
        foreach (var data in Game.TableMgr.singleton._Address_Table.mDic)
        {
            if (string.IsNullOrEmpty(data.Value.address))
            {
                continue;
            }

            CPickerItem tItem = new CPickerItem();
            tItem.id = data.Key;
            tItem.itemID = data.Value.id.ToString();
            tItem.text = data.Value.address;
            tList.Add(tItem);
        }

        return tList;
    }

    public List<CPickerItem> getCityListByID(CPickerItem province)
    {
        // Every address-table row whose id2 equals the province's id becomes a city entry.
        int _id = province.id;

        List<CPickerItem> tList = new List<CPickerItem>();

        foreach (var data in Game.TableMgr.singleton._Address_Table.mDic)
        {
            if (_id == data.Value.id2)
            {
                CPickerItem tItem = new CPickerItem();
                tItem.id = data.Key;
                tItem.itemID = data.Value.id.ToString();
                tItem.text = data.Value.city;
                tList.Add(tItem);

            }

        }
        
        return tList;

    }

    #endregion

    public void Close()
    {
        // All wheels are cleared before the popup hides.
        firstPicker.clear();
        secondPicker.clear();
        sexPicker.clear();
        
        this.gameObject.SetActive(false);

    }


}


/// <summary>
/// Entry shown in a picker: id drives lookups, itemID holds the table row's id as text and text is
/// the label.
/// </summary>
public class CPickerItem
{
    public int id;

    public string itemID;

    public string text;

}
