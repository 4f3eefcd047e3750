using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives each ScrollRect its one ScrollRectControl, kept as a component on the scroll's object.
/// </summary>
public class ScrollerManager
{
    private static ScrollerManager sIns;

    public static ScrollerManager Ins
    {
        get
        {
            if (sIns == null)
            {
                sIns = new ScrollerManager();
            }
            return sIns;
        }
    }

    public ScrollRectControl createScroll(ScrollRect scroll, GameObject template, AddOnePageCallBack addOnePage)
    {
        ScrollRectControl control = scroll.GetComponent<ScrollRectControl>();
        if (control == null)
        {
            control = scroll.gameObject.AddComponent<ScrollRectControl>();
        }
        control.Init(scroll, template, addOnePage);
        return control;
    }
}
