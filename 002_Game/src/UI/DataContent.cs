/*
 * Groups a panel, its content parent and its scroll view into one serializable set of references.
 */
namespace Game.UI
{
    using Game;
    using Game.Battles;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    [Serializable]
    public class DataContent
    {
        public GameObject panel;
        public Transform content;
        public ScrollRect scroll;
    }
}
