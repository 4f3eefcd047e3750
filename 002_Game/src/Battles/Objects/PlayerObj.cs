/*
 * Runs the local player's side of a battle on the client. InitNet builds a client message queue,
 * creates senders for the server's player and scene interfaces, and registers this object and the
 * scene to receive the matching client interfaces. Incoming server calls land on the handler
 * methods, and each one passes its arguments to a UI view. Create must succeed in BasePlayer
 * before InitNet runs, and the queue-backed members work only after InitNet. Most handlers look up
 * a window by name and drop the call silently when that window or view type is missing.
 */
using System.Collections.Generic;

using Game.UI;
using Game.NetObject;

using Game.Battles.Datas;
using Game.Battles.Scenes;

namespace Game.Battles.Objects
{
    public class PlayerObj : BasePlayer, IClientBattlePlayer
    {
        public ClientBattleNet net = null;

        /// <summary>
        /// Created in InitNet and null before then, so msgQueue, messageSink and SendR all depend
        /// on InitNet having run.
        /// </summary>
        NetQueueBaseObject mNetQueueObject = null;
        /// <summary>
        /// Proxy for calls on IServerBattlePlayer; SendR routes every outgoing call through it.
        /// </summary>
        IMessageSender sender = null;
        /// <summary>
        /// Proxy for calls on IServerBattleScene, created alongside sender in InitNet.
        /// </summary>
        IMessageSender scnenSender = null;

        public PlayerObj()
        {
        }

        /// <summary>
        /// Reading this before InitNet throws NullReferenceException, because mNetQueueObject is
        /// still null.
        /// </summary>
        public MessageQueue msgQueue { get { return mNetQueueObject.messageQueue; } }
        public NetQueueBaseObject messageSink { get { return mNetQueueObject; } }
        /// <summary>
        /// The queue takes its buffer from pool_2K. Registering receivers by interface type sends
        /// incoming IClientBattlePlayer calls to this object and IClientBattleScene calls to the
        /// scene the player belongs to, so scene must already be set when this runs.
        /// </summary>
        public void InitNet()
        {
            mNetQueueObject = new NetQueueBaseObject(MainLogic.singleton.pool_2K, eNetQueueType.client, 0, 0);
            mNetQueueObject.transformContext.productEvent.SetTimeOut(1800);
            sender = mNetQueueObject.CreateSender(typeof(IServerBattlePlayer));
            scnenSender = mNetQueueObject.CreateSender(typeof(IServerBattleScene));

            mNetQueueObject.AddReciver(typeof(IClientBattlePlayer), this);
            mNetQueueObject.AddReciver(typeof(IClientBattleScene), scene);
        }

        /// <summary>
        /// Passes the function name and arguments to the IServerBattlePlayer sender and returns its
        /// async call handle; the caller decides whether to wait on it.
        /// </summary>
        public Game.Messages.IAsyncCall SendR(string funName, params object[] args)
        {
            return sender.Send(funName, args);
        }

        public void StartSkill(int skill_id,int dead_pos)
        {
            // Find returns null when the window is not open, and the as cast yields null when its
            // view is another type; in either case the call is dropped without error.
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.StartSkill(skill_id, dead_pos);
            }
        }

        public void PlayerGroup(int pos,int group)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.PlayerGroup(pos, group);
            }
        }

        // 请求创建观战房间
        public void CreateVideoRoom()
        {
            // Looks the view up by type rather than by window name, and asks the UI's scene, not
            // this player's scene, to create the room.
            BattleMainUI ui = UIMgr.singleton.FindView<BattleMainUI>();
            if (ui != null)
                ui.scene.CreateVideoRoom();
        }

        // 接收观战房间id
        public void JoinVideoRoom(string roomID)
        {
            MyLog.Log("recive JoinVideoRoom:{0}",roomID);
            // Skips the UI and forwards the room id straight to this player's own scene.
            scene.StartJoinVideoRoom(roomID);
        }

        public void StartWolfKill(int opt_time)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                // Same id-plus-target form as the other Start handlers, with target -1 and the
                // server's opt_time passed as an extra third argument.
                if (ui != null)
                    ui.StartSkill(1, -1, opt_time);
            }
        }

        public void KillPlayer(int ply_pos,int kill_pos)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.KillPlayer(ply_pos, kill_pos);
            }
        }

        public void StartWitchSave(int kill_pos)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                // kill_pos from the server is passed as the target; handlers that receive no
                // position pass -1 instead.
                if (ui != null)
                    ui.StartSkill(3, kill_pos);
            }
        }

        public void StartWitchDrug()
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.StartSkill(4, -1);
            }
        }

        public void StartSeer()
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.StartSkill(2, -1);
            }
        }

        public void StartHunter()
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.StartSkill(5, -1);
            }
        }

        public void StartGuard(int guard_pos)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                // guard_pos from the server is the target here.
                if (ui != null)
                    ui.StartSkill(6,guard_pos);
            }
        }

        public void SkillOptEnd()
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.SkillOptEnd();
            }
        }

        public void PoliceChange()
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.StartSkill(8, -1);
            }
        }

        public void PlayerVote(int type, List<int> target_list)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.PlayerVote(type, target_list);
            }
        }

        public void WolfTalk(int ply_pos, int talk_id, int target_id, int role_id)
        {
            // Goes to the WolfTalkUI window instead of BattleMainUI, so talk messages are lost
            // while that window is closed.
            Window w = UIMgr.singleton.Find("WolfTalkUI");
            if (w != null)
            {
                WolfTalkUI ui = w.view as WolfTalkUI;
                if (ui != null)
                    ui.AddWolfTalk(ply_pos, talk_id, target_id, role_id);
            }
        }

        public void UpdatePlayerState(List<PlayerBattleState> state_list)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.UpdatePlayerState(state_list);
            }
        }

        public void ShowVoteResult(Dictionary<int, List<int>> vote_dic, List<int> rst_list, bool is_police)
        {
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                // The server's vote map, result list and flag are passed unchanged to VoteResult.
                if (ui != null)
                    ui.VoteResult(vote_dic, rst_list, is_police);
            }
        }

        public void ShowBuyRole(int role_id)
        {
            // Uses BuyRoleUI; the role id reaches the view only while that window is open.
            Window w = UIMgr.singleton.Find("BuyRoleUI");
            if (w != null)
            {
                BuyRoleUI ui = w.view as BuyRoleUI;
                if (ui != null)
                    ui.SetBuyRole(role_id);
            }
        }
        
        // 通知预言家和女巫被锁定
        public void NotifyTargetTipoffR(List<int> mList)
        {
            MyLog.Log("devtest receive tipoff!!!");
            // The received list of positions replaces nothing here; it is handed as-is to
            // UpdateTipoffVictimList.
            Window w = UIMgr.singleton.Find("BattleMainUI");
            if (w != null)
            {
                BattleMainUI ui = w.view as BattleMainUI;
                if (ui != null)
                    ui.UpdateTipoffVictimList(mList);
            }
        }

        /// <summary>
        /// True here and false in SimplePlayer, which tells the local player apart from other
        /// players.
        /// </summary>
        override public bool isMainPlayer { get { return true; } }

        /// <summary>
        /// The network is set up only after base.Create succeeds; on failure this returns false and
        /// InitNet never runs.
        /// </summary>
        public override bool Create(ObjectBattleAsyncData param)
        {
            PlayerBattleAsyncData obj = param as PlayerBattleAsyncData;
            if (!base.Create(param))
                return false;
            InitNet();
            return true;
        }
        public override void Destroy()
        {
            base.Destroy();
        }

        public override void Update(FrameTimer ft)
        {
            base.Update(ft);
        }
    }
}
