using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Plays a list of sprites on the Image of its object. The paths come from CFrameAnim when the
    /// object starts; one run of all frames lasts 1/speed seconds and repeats while play is set.
    /// </summary>
    public class FrameAnim : MonoBehaviour
    {
        public bool play = false;
        public float speed = 1f;
        public List<Sprite> frames = new List<Sprite>();

        private Image mImage;
        private float mTime = 0f;

        void Start()
        {
            mImage = GetComponent<Image>();
            CFrameAnim data = CSingleton<CFrameAnim>.Instance;
            if (!string.IsNullOrEmpty(data.spritePath))
            {
                Sprite first = Resources.Load<Sprite>(data.spritePath);
                if (first != null && mImage != null)
                {
                    mImage.sprite = first;
                }
            }
            if (frames.Count == 0 && !string.IsNullOrEmpty(data.animPath))
            {
                for (int i = 0; ; i++)
                {
                    Sprite frame = Resources.Load<Sprite>(data.animPath + "/" + i);
                    if (frame == null)
                    {
                        break;
                    }
                    frames.Add(frame);
                }
            }
        }

        void Update()
        {
            if (!play || frames.Count == 0 || mImage == null)
            {
                return;
            }
            mTime += Time.deltaTime * speed;
            int index = (int)(mTime * frames.Count) % frames.Count;
            mImage.sprite = frames[index];
        }
    }
}
