/*
 * Draws one anchor entry in a list. SetData stores the AnchorInfo and a click callback, shows
 * gameName and fetches the anchorIcon texture using the parent MeiyanzhuboUI's url and size. A
 * pointer click passes the stored entry back through the callback. MeiyanzhuboItemData pairs an
 * AnchorInfo with a texture.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Networking;
using Game.UI;
using UnityEngine.EventSystems;

namespace Game.UI
{
    public class MeiyanzhuboItemUI : MonoBehaviour,IPointerClickHandler
    {
        public Bellavan.UGUIToggle m_toggle;
        public Text m_texName;
        public RawImage m_rawIcon;
        public MeiyanzhuboUI meiyanzhuboUI;

        private AnchorInfo m_data;
        private Action<AnchorInfo> action;
        /// <summary>
        /// meiyanzhuboUI must be set before this call because its url and size are read here;
        /// MeiyanzhuboUI sets it when it first takes the item.
        /// </summary>
        public void SetData(AnchorInfo _data, Action<AnchorInfo> _action)
        {
            action = _action;
            m_data = _data;
            m_texName.text = _data.gameName;
            Debug.Log("icon:" + _data.anchorIcon);
            Resource360StoreHelper.GetTextureNet(m_rawIcon, _data.anchorIcon, meiyanzhuboUI.url, meiyanzhuboUI.anchor_width, meiyanzhuboUI.anchor_height);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Before SetData runs, action is null and clicks are ignored.
            if(action!=null)
            {
                action(m_data);
            }
        }
    }

    public class MeiyanzhuboItemData
    {
        public AnchorInfo m_data;
        public Texture tex;
    }
}
