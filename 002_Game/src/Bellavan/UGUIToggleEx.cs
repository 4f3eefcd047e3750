/*
 * Declares delegate types for reporting a selected tab index or all tabs closing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Bellavan
{
    public delegate void TabChangeHandler(int currentTabIndex);
    public delegate void AllTabCloseHandler();
}
