/*
 * Shows one picked seat with its avatar, or no seat, together with a localized message. Clicking
 * hides the popup.
 */
using UnityEngine;
using Game.UI;
using UnityEngine.UI;

namespace Game.UI
{
    public class PoliceResultUI : MonoBehaviour
    {
        public RawImage mid_icon;

        public Text mid_text;
        public Text out_text;

        public GameObject player_icon;

        public void AddMiddleIcon(int _pos, Texture _icon, int string_id)
        {
            mid_icon.texture = _icon;

            mid_text.text = _pos.ToString();
            // Unlike the player popup, this passes the raw seat number straight to the string_id
            // message, without client string 10052.
            out_text.text = out_text.text = Singleton<ClientString>.singleton.GetClientString(string_id, _pos, (string.Empty));

            player_icon.SetActive(true);
        }

        public void NoIcon(int string_id)
        {
            out_text.text = Singleton<ClientString>.singleton.GetClientString(string_id);

            // Hiding the avatar group leaves only the message visible.
            player_icon.SetActive(false);
        }


        public void OnClick()
        {
            this.gameObject.SetActive(false);
        }
    }
}
