/*
 * A MonoBehaviour on the stage root prefab that holds serialized camera, object, dynamic and UI
 * roots; SceneBase reads these through its properties.
 */
using UnityEngine;
using Game.UI;
using Game.Battles.Scenes;

namespace Game
{
    /// <summary>
    /// UI场景
    /// </summary>
    public class SceneRoot : MonoBehaviour
    {
    [SerializeField]
    public Camera mainCamera;

    [SerializeField]
    public Transform objectRoot;
    [SerializeField]
    public Transform dynamicRoot;

    [SerializeField]
    public Transform uiRoot;
    [SerializeField]
    public Canvas uiCanvas;
        [SerializeField]
        public GameObject bowPC;

        [SerializeField]
        public SceneBase scene;

        /// <summary>
        /// Called from LoadSceneEndImp to link the root back to its scene.
        /// </summary>
        public void Init (SceneBase _scene)
        {
            scene = _scene;
        }
    }
}
