/*
 * A MonoBehaviour with empty Awake and Init; it holds no data and does nothing.
 */
using UnityEngine;

namespace Game.Battles.Scenes
{
    /// <summary>
    /// 场景数据
    /// 记录了场景的环境数据，例如场景水面高度等，达白天黑夜等
    /// </summary>
    public class SceneInfo : MonoBehaviour
    {
        private void Awake()
        {
        }

        public void Init()
        {

        }
    }
}
