/*
 * Spins a role card to show, one after another, the roles present in the match, and can offer one
 * role for purchase with a countdown. CreateImp builds the role list; Update turns the card,
 * swapping to its back and then to the next role's face as it passes edge-on, and separately
 * counts down the offer that SetBuyRole opens and OnBuyClick sends.
 */
using Game.Battles.Scenes;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game.UI
{
    public class BuyRoleUI : View
    {
        public RawImage role_icon;
        public Text buy_price;
        public GameObject buy_frame;
        public RawImage time_icon;
        public List<Texture> time_img = new List<Texture>();

        /// <summary>
        /// Turn rate in degrees per second; at 720 a full turn takes 0.5 s, after which the card
        /// rests stop_time seconds facing front.
        /// </summary>
        public float speed = 720f;
        public float stop_time = 0.5f;
        public int buy_time = 5;

        private bool is_back = false;
        private bool is_show = false;
        private int index = 0;
        private float _time;
        private float jishi_time;
        private int jishi_idx;

        private List<int> role_list = new List<int>();
        private int role_id = -1;

        void Update()
        {
            // The offer countdown runs before the rest check below, so it keeps going while the
            // card rests; jishi_time keeps the fraction, so each whole second steps buy_time and
            // the time_img frame once. With buy_time 5 the offer hides 5 s after SetBuyRole.
            if (role_id > 0 && buy_time > 0)
            {
                jishi_time += Time.deltaTime;
                if (jishi_time >= 1)
                {
                    jishi_time--;
                    buy_time--;
                    jishi_idx++;
                    if (jishi_idx < time_img.Count)
                        time_icon.texture = time_img[jishi_idx];
                    if (buy_time <= 0)
                        buy_frame.SetActive(false);
                }
            }
            if (_time > 0)
            {
                _time -= Time.deltaTime;
                return;
            }
            role_icon.transform.Rotate(Vector3.up, speed * Time.deltaTime);
            if(is_back)
            {
                // Past 270 degrees the back has turned away, so the next role's face is loaded.
                if(role_icon.transform.localEulerAngles.y > 270)
                {
                    is_back = false;
                    UpdateRole();
                    return;
                }
            }
            else
            {
                // Between 90 and 270 degrees the face points away, so the card back is shown.
                if (role_icon.transform.localEulerAngles.y > 90)
                {
                    if (role_icon.transform.localEulerAngles.y < 270)
                    {
                        is_back = true;
                        resources.LoadImage(role_icon, "Image/Role/RoleCard/kabei1");
                        return;
                    }
                }
            }
            if (!is_show)
            {
                // The angle has just wrapped past 0 when it is below one frame's turn, e.g. 11.5
                // degrees at 720 per second and 16 ms frames; the card then rests facing front.
                if (role_icon.transform.localEulerAngles.y < speed * Time.deltaTime)
                {
                    is_show = true;
                    _time = stop_time;
                }
            }
        }
        protected override void CreateImp(object val)
        {
            var dat = val as ServerListSysData;
            if (dat == null)
                return;
            // Entry i with a count above 0 means role id i+1 is present: players {0,2,1} gives
            // roles 2 and 3.
            for (int i = 0; i < dat.players.Length; i++)
            {
                if(dat.players[i] > 0)
                {
                    role_list.Add(i + 1);
                }
            }
            UpdateRole();
        }

        private void UpdateRole()
        {
            if (role_list.Count <= 0)
                return;
            var role_res = TableMgr.singleton._Player_Table.GetItemByID(role_list[index]);
            if (role_res == null)
                return;
            is_show = false;
            resources.LoadImage(role_icon, role_res.card);
            index++;
            // Wraps so the roles repeat in order.
            if (index >= role_list.Count)
                index = 0;
        }
        public void SetBuyRole(int _role_id)
        {
            var role_res = TableMgr.singleton._Player_Table.GetItemByID(_role_id);
            if (role_res == null)
                return;
            // Players below buy_role_min_rmb get no offer at all.
            if (Player.Me.baseInfo.rmb < TableMgr.singleton.values.buy_role_min_rmb)
                return;
            role_id = _role_id;
            resources.AddGameInstanceAsSubObject(role_res.eff_card, buy_frame.transform);
            buy_price.text = role_res.price.ToString();
            buy_frame.SetActive(true);
            time_icon.texture = time_img[jishi_idx];
        }

        public void OnBuyClick()
        {
            if (role_id <= 0)
                return;
            if (SceneMgr.singleton.curScene != null)
                SceneMgr.singleton.curScene.player.SendR("BuyRole", role_id);
            buy_frame.SetActive(false);
        }
    }
}
