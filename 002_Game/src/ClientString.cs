/*
 * Builds display text from the string table. The entry for an id is wrapped in a color tag from
 * the color table, then filled with the arguments by string.Format. A missing id or an empty value
 * gives an empty string.
 */
using Game;
using UnityEngine;

namespace Game
{
/// <summary>
/// 客户端资源表管理模块
/// 通过Excel资源表的方式读取string等资源
/// </summary>
public class ClientString : Singleton<ClientString>
{
    private const string COLOR_FORMAT = "<color=#{0}>{1}</color>";

    public string GetClientString(int id, params object[] args)
    {
        String_TableItem noteItem = TableMgr.singleton._String.GetItemByID(id);
        if (noteItem == null)
        {
            return string.Empty;
        }
        string str = AssignColor(noteItem);
        return string.Format(str, args);
    }


    /// <summary>
    /// 分配颜色给目标字符。
    /// </summary>
    /// <param name="strItem"></param>
    /// <returns></returns>
    private string AssignColor(String_TableItem strItem)
    {
        if (null == strItem || string.IsNullOrEmpty(strItem.m_value))
        {
            return string.Empty;
        }
        // A color id of -1 means no tag, and an unknown id logs an error and also returns the
        // plain value. With color ff0000, Hi {0} becomes <color=#ff0000>Hi {0}</color> before
        // formatting.
        if (-1 == strItem.m_colorid)
        {
            return strItem.m_value;
        }
        Color_TableItem colorItem = TableMgr.singleton._colorTable.GetItemByID(strItem.m_colorid);
        if (null == colorItem)
        {
            MyLog.LogError.Invoke("TableMgr.singleton._colorTable not fount colorid={0}", strItem.m_colorid);
            return strItem.m_value;
        }
        return string.Format(COLOR_FORMAT, colorItem.m_color, strItem.m_value);
    }
}
}
