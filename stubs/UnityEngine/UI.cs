// A stand-in for the Unity engine, written for running this project's scripts off Unity: the UI widgets as plain state
// (nothing is drawn). A click is a call of OnPointerClick, e.g. by SendMessage("OnPointerClick") from the host.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout, Layout, PostLayout, PreRender, LatePreRender }

    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public virtual Material material { get; set; }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        /// <summary>
        /// The height is fontSize times the number of lines, split at '\n' only, unlike Unity,
        /// which measures the text with its font and wrapping.
        /// </summary>
        public float preferredHeight { get { return fontSize * (text ?? "").Split('\n').Length; } }
        public void FontTextureChanged() { }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public override void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public override void SetNativeSize()
        {
            if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // eventData is ignored, so any pointer button clicks here, whereas Unity's Button acts
            // only on a left-button click.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] ToggleGroup mGroup;
        [SerializeField] bool mIsOn;

        public ToggleGroup group
        {
            get { return mGroup; }
            set
            {
                mGroup = value;
                if (value != null && mIsOn) value.TurnedOn(this);
            }
        }
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value) return;
                if (!value && mGroup != null && !mGroup.allowSwitchOff && !mGroup.OtherOn(this)) return;
                mIsOn = value;
                if (value && mGroup != null) mGroup.TurnedOn(this);
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    // Knows the toggles of the group that have been on; turning one on turns the others off.
    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> mToggles = new List<Toggle>();
        public bool allowSwitchOff;
        internal void TurnedOn(Toggle on)
        {
            if (!mToggles.Contains(on)) mToggles.Add(on);
            bool keep = allowSwitchOff;
            allowSwitchOff = true;
            foreach (Toggle t in mToggles.ToArray())
                if (t != on && t && t.group == this) t.isOn = false;
            allowSwitchOff = keep;
        }
        internal bool OtherOn(Toggle t) { return mToggles.Exists(x => x != t && x && x.group == this && x.isOn); }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public void ActivateInputField() { }
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// A plain field here, so setting it moves no content, unlike Unity's property.
        /// </summary>
        public float verticalNormalizedPosition;
        public void StopMovement() { }
        public void Rebuild(CanvasUpdate executing) { }
    }

    public class Shadow : UIBehaviour { }
    public class Outline : Shadow { }
}
