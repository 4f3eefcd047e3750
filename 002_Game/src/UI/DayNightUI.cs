/*
 * Shows a match-phase banner by choosing, for each phase, which of an icon, a backdrop and a
 * caption are visible, then turning on the whole widget. Close only hides the widget, so each Show
 * call sets every child's visibility itself.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class DayNightUI : UIItemWidget
    {
        public RawImage Logo;

        public Text Text;

        /// <summary>
        /// Backdrop that is visible exactly when Logo is.
        /// </summary>
        public GameObject Back;

        void Start()
        {

        }

        void Update()
        {

        }

        /// <summary>
        /// For any type not listed in the switch, no child changes, so the banner reappears as it
        /// was last set.
        /// </summary>
        public void Show(DayNight_Type type)
        {
            switch (type)
            {
                case DayNight_Type.DayNight_ToNight:
                    Logo.gameObject.SetActive(false);
                    Back.gameObject.SetActive(false);
                    // The caption is a localized client string looked up by numeric id.
                    Text.text = Singleton<ClientString>.singleton.GetClientString(12015);
                    Text.gameObject.SetActive(true);
                    break;
                case DayNight_Type.DayNight_InNight:
                    // The icon is loaded before Logo is activated. The transition cases only hide
                    // Logo and leave its old image in place.
                    resources.LoadImage(Logo, "Image/MatchIcon/stage02", string.Empty);
                    Logo.gameObject.SetActive(true);
                    Back.gameObject.SetActive(true);
                    Text.text = Singleton<ClientString>.singleton.GetClientString(12001);
                    Text.gameObject.SetActive(true);
                    break;
                case DayNight_Type.DayNight_ToDay:
                    Logo.gameObject.SetActive(false);
                    Back.gameObject.SetActive(false);
                    Text.text = Singleton<ClientString>.singleton.GetClientString(12016);
                    Text.gameObject.SetActive(true);
                    break;
                case DayNight_Type.DayNight_StartTalk:
                    resources.LoadImage(Logo, "Image/MatchIcon/stage11", string.Empty);
                    Logo.gameObject.SetActive(true);
                    Back.gameObject.SetActive(true);
                    // The caption is hidden but not cleared, so Text.text keeps the last caption.
                    Text.gameObject.SetActive(false);
                    break;
                case DayNight_Type.DayNight_Win:
                    resources.LoadImage(Logo, "Image/MatchIcon/stage17", string.Empty);
                    Logo.gameObject.SetActive(true);
                    Back.gameObject.SetActive(true);
                    Text.gameObject.SetActive(false);
                    break;
                case DayNight_Type.DayNight_Lose:
                    resources.LoadImage(Logo, "Image/MatchIcon/stage18", string.Empty);
                    Logo.gameObject.SetActive(true);
                    Back.gameObject.SetActive(true);
                    Text.gameObject.SetActive(false);
                    break;
            }
            // The whole widget is activated last, after its children are set up.
            gameObject.SetActive(true);
        }

        public void Close()
        {
            // Child visibility is left as it is; the next Show resets it.
            gameObject.SetActive(false);
        }
    }
}
