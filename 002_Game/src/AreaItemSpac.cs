/*
 * Displays a caller-supplied string in this UI item widget's serialized Text label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

using Game.UI;

public class AreaItemSpac : UIItemWidget
{ 
    [SerializeField]
    private Text txtName; 

	public AreaItemSpac ()
	{
	}

    /// <summary>
    /// Needs txtName assigned in the Inspector, otherwise setting its text throws.
    /// </summary>
    public void Init(string text)
    {
        this.txtName.text = text;
    }
}
