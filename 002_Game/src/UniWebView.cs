using UnityEngine;
#if !TEST_UNITY
using System;
using UnityEngine.UI;
using Game.Platform;
#endif





#region Enums

/// <summary>
/// Transition edge to slide out the UniWebView
/// </summary>
public enum UniWebViewTransitionEdge
{
    /// <summary>
    /// None transition. The UniWebView will just show/hide immediately.
    /// </summary>
    None,

    /// <summary>
    /// Slide the view from bottom edge to top edge when show/hide
    /// </summary>
    Top,

    /// <summary>
    /// Slide the view from right edge to left edge when show/hide
    /// </summary>
    Left,

    /// <summary>
    /// Slide the view from top edge to bottom edge when show/hide
    /// </summary>
    Bottom,

    /// <summary>
    /// Slide the view from left edge to right edge when show/hide
    /// </summary>
    Right
}



/// <summary>
/// The orientation of UniWebView to show
/// </summary>
public enum UniWebViewOrientation
{
    /// <summary>
    /// Portrait orientation
    /// </summary>
    Portrait,

    /// <summary>
    /// LandScape orientation
    /// </summary>
    LandScape
}

#endregion

#region Delegates

/// <summary>
/// Type delegate for handling events when RMeta event triggered
/// </summary>
/// <param name="type">Event type like: Click, SignIn, PurchaseIAP</param>
/// <param name="parameter">a json string like { "adslot_id":"908312 }</param>
public delegate void RMetaEventHandlerS(string type, object parameter);

/// <summary>
/// Type delegate for handling events when RMeta event triggered
/// </summary>
/// <param name="type">Event type like: Click, SignIn, PurchaseIAP</param>
/// <param name="parameter">a json string like { "adslot_id":908312 }</param>
public delegate void RMetaEventHandlerN(Game.UI.UIEvent type, object parameter);

#endregion
