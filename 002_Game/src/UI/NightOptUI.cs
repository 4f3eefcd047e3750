/*
 * Builds the list of night-action entries for a room. It walks the room's count for each role and
 * looks up every role present in the player table. For each role that has a night text, it creates
 * an OptItem prefab under list. The role with table id 4 is held back and added after the loop, so
 * its entry comes after all the others.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class NightOptUI : UIItemWidget
    {
        public Transform list;

        public void Init(ServerListSysData room_res)
        {
            if (room_res == null)
            {
                return;
            }
            Player_TableItem leiji = null;
            // players is indexed by role table id minus one, so index 0 is table id 1; a count of
            // zero or less means the role is not in the room.
            for (int id = 0; id < room_res.players.Length; ++id)
            {
                var count = room_res.players[id];
                if (count <= 0)
                {
                    continue;
                }
                var ply_res = TableMgr.singleton._Player_Table.GetItemByID(id + 1);
                if(ply_res == null)
                {
                    continue;
                }
                // Roles with a negative night_txt get no entry.
                if(ply_res.night_txt < 0)
                {
                    continue;
                }
                if (ply_res.id == 4)
                {
                    leiji = ply_res;
                    continue;
                }
                // If the prefab cannot be created or has no OptItem, only that role is skipped.
                GameObject go = resources.AddGameInstanceAsSubObject("UI/zhandou/OptItem", list);
                if (go == null)
                {
                    continue;
                }
                var item = go.GetComponent<OptItem>();
                if (item == null)
                {
                    continue;
                }
                item.Init(ply_res);
            }

            if (leiji != null)
            {
                GameObject go = resources.AddGameInstanceAsSubObject("UI/zhandou/OptItem", list);
                if (go == null)
                {
                    // This is the last step, so a failure here returns instead of continuing.
                    return;
                }
                var item = go.GetComponent<OptItem>();
                if(item == null)
                {
                    return;
                }
                item.Init(leiji);
            }
        }
    }
}
