/*
 * Shows the role card for a player table id: it creates the row's card effect under this view and
 * plays one of the row's sounds, chosen at random.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class PlayerRoleUI : View
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        protected override void CreateImp(object val)
        {
            // val must be a boxed int; any other type throws InvalidCastException.
            int id = (int)val;
            var ply_res = TableMgr.singleton._Player_Table.GetItemByID(id);
            if (ply_res == null)
            {
                return;
            }
            resources.AddGameInstanceAsSubObject(ply_res.eff_card, transform);

            int index = BaseRandom.Next(0, ply_res.sounds.Length);
            Singleton<AudioManager>.singleton.PlayAudio(ply_res.sounds[index]);
        }
    }
}
