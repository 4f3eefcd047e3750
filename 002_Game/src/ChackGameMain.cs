/*
 * A MonoBehaviour whose Awake is empty, so it adds no behavior.
 */
using UnityEngine;
using Game.Battles.Scenes;

namespace Game
{
    public class ChackGameMain : MonoBehaviour
    {
        public void Awake()
        {
        }
    }
}
