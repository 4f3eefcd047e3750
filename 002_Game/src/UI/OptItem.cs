/*
 * Fills one night-action row with a role's head image and its localized night text from a player
 * table row; a null row leaves the widget unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class OptItem : UIItemWidget
    {
        public Text text;
        public RawImage icon;

        public void Init(Player_TableItem ply_res)
        {
            if(ply_res == null)
            {
                return;
            }

            resources.LoadImage(icon, ply_res.head, string.Empty);
            text.text = Singleton<ClientString>.singleton.GetClientString(ply_res.night_txt);
        }

    }
}
