/*
 * A clickable avatar with a seat label that reports its stored id to OnIconClick subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class WolfTalkIcon : MonoBehaviour
    {

	public RawImage       Icon;
    public Text Pos;

	/// <summary>
	/// Stays -1 until SetID is called.
	/// </summary>
	public int			  id = -1;

	public void SetID(int _id)
	{
		id = _id;
	}

	public void OnClick()
	{
		if(OnIconClick != null)
		{
			OnIconClick(id);
		}
	}

	public delegate void OnBtnClick(int id);
	public event OnBtnClick OnIconClick;
}
}
