/*
 * Key/value configuration table whose rows pair a numeric id with a string value, turned here into
 * typed server and game settings. Each setting field starts at a built-in initializer; after the
 * base load, FillData reads selected ids through ParseInt, ParseFloat or ParseString and
 * overwrites the field. A missing row or a parse failure logs an error and leaves the supplied
 * fallback in place, so loading carries on with partial data. Three timeouts are properties that
 * multiply a cycle field by three, so they follow whatever the table sets for that cycle.
 */
using System.Collections.Generic;
using System;


namespace Game
{
    /// <summary>
    /// One raw row; value stays a string and is converted only by the typed parse helpers of
    /// Value_Table.
    /// </summary>
    public class Value_TableItem : _TableItem
    {
        public int id;
        public string value;

        public override void CollectFields(FieldPairTable fields)
        {
            fields.addField(this, "id", "id");
            fields.addField(this, "value", "value");
        }
    }

    /// <summary>
    /// Rows are addressed by id through this[id]; each setting below is tied to one fixed id inside
    /// FillData.
    /// </summary>
    public class Value_Table : _Table<Value_TableItem>
    {
        public Value_Table() : base(new Dictionary<int, Value_TableItem>())
        {

        }
        /// <summary>
        /// This initializer holds until FillData runs; after that the field takes the row 1 value,
        /// or the fallback 9 passed to ParseInt.
        /// </summary>
        public int game_max_player_1 = 9;//944
        public int game_max_player_2 = 12;//1210
        public int server_max_player = 10000;//服务器最多10000玩家上限
        public int create_room_start_ready_max_time = 30;//游戏创建后开始准备状态等待30秒
        public int night_max_time = 30;//晚上30秒夜晚时间
        public int online_count_time = 30;//发送在线状态的间隔
        public int ranking_list_max_num = 4;//世界排行榜最大数量
        public int player_talk_time = 60;//表态时间最大60秒
        public int police_change_skill = 7;//警察改变技能的概率
        public int create_video_room_max_time_out = 10;//创建视频房间 最大时间
        public int join_vieo_room_retry_time = 3;//加入视频房间重试次数
        public int vote_result_time = 5;//投票结果等待时间
        public int battlerecord_max_count = 50;//战绩保存最大数量
        public int battle_max_day = 30;//战绩保存最大天数
        public int aoto_quickly_time_out = 30;//快速游戏返回时间
        /// <summary>
        /// FillData reads no row into this field, so it stays at 5 unless other code assigns it.
        /// </summary>
        public int battle_client_connect_time_out = 5;//战场客户端连接时间超时
        public int battle_client_alive_cycle_time = 7;//战场客户端存活周期
        /// <summary>
        /// Computed on each read: the default cycle of 7 gives 21, and a row 20 value of 10 would
        /// give 30.
        /// </summary>
        public int battle_client_alive_timeout { get { return battle_client_alive_cycle_time * 3; } }

        public int create_player_time_out = 30;//创建用户的超时时间
        public int downloadTimeOut = 20;//文件下载超时时间

        public int team_time_out = 3600;//队伍超时时间
        public int team_min_id = 1000;//队伍id最小值
        public int team_max_id = 999999;//队伍id最大值
        public int client_max_connec_timeout = 10;//客户端最大连接超时
        public int client_battle_relogin_time = 60 * 5;//5分钟

        public int battle_waite_all_player_enter_scene = 15;//等待用户进入战场地图
        public float battle_waite_all_player_connect = 20;//等待用户上线

        public int game_client_alive_cycle_time = 10;//游戏服务器与客户端存活周期
        /// <summary>
        /// Recomputed from game_client_alive_cycle_time (row 32) on each read; the default 10 gives
        /// 30.
        /// </summary>
        public int game_client_alive_timeout { get { return game_client_alive_cycle_time * 3; } }

        public int player_talk_offline_timeout = 20;//角色等待掉线的时间

        public int server_client_net_active_cycle_time = 10;//服务器和客户端之间的网络超时时间
        /// <summary>
        /// Follows row 34 through server_client_net_active_cycle_time; the default 10 gives 30.
        /// </summary>
        public int server_client_net_active_timeout { get { return server_client_net_active_cycle_time * 3; } }
        public int server_client_net_reconnect_cycle_time = 2;//服务器和客户端之间网络被迫断开后，判断掉线时间
        public int player_name_min_length = 4;//角色名最小长度
        public int player_name_max_length = 14;//角色名字最大长度

        public int quickly_punish_time = 10;//快速匹配，惩罚时间

        public int player_talk_offline_max_time = 60;//玩家发言最大时间
        public int player_offline_talk_time = 5;//玩家掉线时间，自动说话
        public int statistics_save_time = 600;

        public int drabevia_sms_login_time = 60;//短信登录验证时间

        public int OnePlayerSpeekTime = 5;//玩家最大发言时间
        public int MaxPlayerCountSpeek = 2;//玩家最大发言数量

        public int friend_apply_save_day = 3;//好友对方3天未同意则自动删除
        public int max_friend_count = 100;//好友最大数量

        public int friend_match_count = 20;//好友匹配 玩家pool储存上限
        public int friend_match_range = 5;//好友级别差，小于5级

        public int friend_online_refresh_time = 5;//好友在线查询时间

        public int owner_offline_max_time = 60;//房主掉线超时
        public int FriendCommandTimeOut = 5;//好友命令超时
        public int RankingMaxPlayerCount = 20000;//最多排行榜返回数量
        public int ready_time = 5;//准备超时时间

        public int RankingMaxLoadTime = 2592000;//排行榜最大时间  30天

        public int aotuquickly = 10;//自动快速匹配超时时间
        public int can_join_other_time = 10;//我们可以免费参战时间
        public int get_gift_pack_day_count = 10;//每天领取礼包次数
        public int world_match_max_time = 10;//世界匹配超时

        /// <summary>
        /// 60*60*24 is 86400, one day; this value also serves as the fallback for row 100, because
        /// FillData passes the field itself.
        /// </summary>
        public int login_check_max_time = 60*60*24;//登陆最大间隔
        public int player_offline_max_time = 120;//玩家掉线时间
        public int item_add_max_time = 60;//物品发货最大间隔时间

        public int battle_match_min_level = 5;//小于此级别的用户会跳过匹配队列

        public int owner_not_ready_time = 5;//房主不准备移除出去的时间
        public int night_sound_time = 7;
        /// <summary>
        /// Row 108 can replace this string; ParseString returns the row value unchanged.
        /// </summary>
        public string strCheckAddressUrl = "http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=json&ip=";


        public int join_battleroom_move_speed = 300;//加入战场移除速度300ms


        public int failed_order_try_time = 600;//订单失败重定时间


        public int tipoff_count = 5;//允许次数
        public int tipoff_time = 60*10;//检测时间
        public int tipoff_punish_time = 60 * 30;//惩罚30分钟

        public int free_draw_cd_time = 60*60*24;//好友献爱心时间

        public int pay_time_out = 30;
        public int max_order_overstockCount = 100;//订单最大积压数量


        //买角色需要的最小值
        public int buy_role_min_rmb = 100;
        public int buy_role_random_weight = 50;//买角色概率权重
        /// <summary>
        /// Like player_name_len and battle_client_connect_time_out, this field is not read in
        /// FillData and keeps its initializer.
        /// </summary>
        public int max_declaration_length = 25;//宣言最大长度
        public int max_apply_friend_count = 50;//最大好友邀请数量

        public int remain_Clear_Punish_Time = 3;//玩家离开房主不第一时间离开房间的惩罚时间
        public int total_size = 10;//战绩最大量
        public int vip_frame = 1;//vip的像框
        public int deafult_frame = 2;//默认像框


        public float video_MaxNoDataTime = 2;//视频最大无数据时间
        public int world_load_player_time_out = 5;//世界匹配玩家超时时间

        public int complain_times = 5;//每日创建房间后投诉次数

        public float battle_record_alpha_time = 3.0f; //战绩透明闪动时间

        public int player_name_len = 10; //玩家名字长度

        public int vip_month_days = 30;

        /// <summary>
        /// Calls base.FillData first so that the rows exist for the this[id] lookups, then
        /// overwrites each setting from its id. Ids not named here, such as 16 to 19 or 77 to 99,
        /// are ignored. Always returns true, whatever the base call or any parse returned.
        /// </summary>
        protected override bool FillData()
        {
            base.FillData();
            game_max_player_1 = ParseInt(1, 9);
            game_max_player_2 = ParseInt(2, 12);
            server_max_player = ParseInt(3, 10000);
            create_room_start_ready_max_time = ParseInt(4, 30);
            // The fallback passed here is 80 while the initializer is 30, so a missing or bad row
            // 5 gives 80.
            night_max_time = ParseInt(5, 80);
            online_count_time = ParseInt(6, 30);
            ranking_list_max_num = ParseInt(7, 4);
            player_talk_time = ParseInt(8, 60);
            police_change_skill = ParseInt(9, 7);
            create_video_room_max_time_out = ParseInt(10, 10);
            join_vieo_room_retry_time = ParseInt(11, 3);
            vote_result_time = ParseInt(12, 5);
            battlerecord_max_count = ParseInt(13, 50);
            battle_max_day = ParseInt(14, 30);
            aoto_quickly_time_out = ParseInt(15, 30);

            // Passing the field itself as the fallback keeps the initializer (7) when row 20
            // fails. The same pattern is used for rows 28, 32, 34, 35, 36, 57, 66, 100, 108 and
            // 202.
            battle_client_alive_cycle_time = ParseInt(20, battle_client_alive_cycle_time);
            // The fallback is 600 while the initializer is 30.
            create_player_time_out = ParseInt(22, 600);

            downloadTimeOut = ParseInt(23, 20);
            team_time_out = ParseInt(24, 3600);
            team_min_id = ParseInt(25, 1000);
            team_max_id = ParseInt(26, 999999);
            client_battle_relogin_time = ParseInt(28, client_battle_relogin_time);
            client_max_connec_timeout = ParseInt(29, 10);
            battle_waite_all_player_enter_scene = ParseInt(30, 15);
            // Read with ParseFloat, so a fractional value such as 20.5 is accepted for this field.
            battle_waite_all_player_connect = ParseFloat(31, 20);


            game_client_alive_cycle_time = ParseInt(32, game_client_alive_cycle_time);
            player_talk_offline_timeout = ParseInt(33, 20);
            server_client_net_active_cycle_time = ParseInt(34, server_client_net_active_cycle_time);
            server_client_net_reconnect_cycle_time = ParseInt(35, server_client_net_reconnect_cycle_time);
            FriendCommandTimeOut = ParseInt(36, FriendCommandTimeOut);
            player_talk_offline_max_time = ParseInt(37, 60);
            player_offline_talk_time = ParseInt(38, 5);
            OnePlayerSpeekTime = ParseInt(39, 5);
            // The fallback is 5 while the initializer is 2.
            MaxPlayerCountSpeek = ParseInt(40, 5);
            friend_apply_save_day = ParseInt(41, 3);
            max_friend_count = ParseInt(42, 100);

            friend_match_count = ParseInt(43, 20);
            friend_match_range = ParseInt(44, 5);
            friend_online_refresh_time = ParseInt(45, 5);
            owner_offline_max_time = ParseInt(46, 60);

            item_add_max_time = ParseInt(47, 60);


            player_name_min_length = ParseInt(50, 4);
            player_name_max_length = ParseInt(51, 14);



            statistics_save_time = ParseInt(53, 600);

            drabevia_sms_login_time = ParseInt(54, 60);
            RankingMaxPlayerCount = ParseInt(55, 20000);
            ready_time = ParseInt(56, 5);
            // Row 61 is read out of numeric order; this has no effect, since each call writes only
            // its own field.
            aotuquickly = ParseInt(61, 10);
            RankingMaxLoadTime = ParseInt(57, RankingMaxLoadTime);
            quickly_punish_time = ParseInt(58, 10);
            can_join_other_time = ParseInt(62, 10);
            get_gift_pack_day_count = ParseInt(63, 10);
            world_match_max_time = ParseInt(64, 10);
            // The fallback is 100 while the initializer is 120.
            player_offline_max_time = ParseInt(65, 100);

            free_draw_cd_time = ParseInt(66, free_draw_cd_time);
            failed_order_try_time = ParseInt(67, 600);
            pay_time_out = ParseInt(68, 30);
            buy_role_min_rmb = ParseInt(69, 100);
            buy_role_random_weight = ParseInt(70, 50);
            max_order_overstockCount = ParseInt(71, 100);
            max_apply_friend_count = ParseInt(72, 50);
            remain_Clear_Punish_Time = ParseInt(73, 3);


            vip_frame =  ParseInt(74, 1);
            deafult_frame = ParseInt(75, 2);

            // Float setting; a row 76 value of 2.5 gives 2.5, and a bad value gives 3.
            battle_record_alpha_time = ParseFloat(76, 3);

            login_check_max_time = ParseInt(100, login_check_max_time);
            battle_match_min_level = ParseInt(101, 5);
            owner_not_ready_time = ParseInt(102, 5);
            // The fallback is 5 while the initializer is 7.
            night_sound_time = ParseInt(103, 5);
            tipoff_count = ParseInt(104, 5);
            tipoff_time = ParseInt(105, 60*10);
            tipoff_punish_time = ParseInt(106, 60 * 30);

            total_size = ParseInt(107, 10);

            strCheckAddressUrl = ParseString(108, strCheckAddressUrl);
            // The fallback is 10 while the initializer is 300.
            join_battleroom_move_speed = ParseInt(201, 10);
            video_MaxNoDataTime = ParseFloat(202, video_MaxNoDataTime);

            world_load_player_time_out = ParseInt(203, 5);
            complain_times = ParseInt(204, 5);
            vip_month_days = ParseInt(205, 30);
            return true;
        }

        /// <summary>
        /// Looks up the row by id and parses its value with int.Parse. If the lookup throws or
        /// yields null, or the value is empty, non-numeric or outside int range, the exception is
        /// caught, logged with the id and the raw text, and idefault is returned. For example "12"
        /// returns 12, while "12s" logs and returns idefault.
        /// </summary>
        int ParseInt(int id, int idefault)
        {
            // Declared outside the try so the log can show the raw text; it stays empty when the
            // failure happens before the value is read.
            string value = string.Empty;
            try
            {
                value = this[id].value;
                return int.Parse(value);
            }
            catch (Exception)
            {
                MyLog.LogError("Value Table Pirse  error. id:{0}.value:{1}", id, value);
                return idefault;
            }
        }

        /// <summary>
        /// Same fallback scheme using float.Parse, which follows the current culture's decimal
        /// separator.
        /// </summary>
        float ParseFloat(int id, float idefault)
        {
            string value = string.Empty;
            try
            {
                value = this[id].value;
                return float.Parse(value);
            }
            catch (Exception)
            {
                MyLog.LogError("Value Table Pirse  error. id:{0}.value:{1}", id, value);
                return idefault;
            }
        }

        /// <summary>
        /// Does no conversion, so the row's value is returned as it is, even when empty or null;
        /// idefault is used only when reaching that value throws.
        /// </summary>
        string ParseString(int id, string idefault)
        {
            string value = string.Empty;
            try
            {
                value = this[id].value;
                return value;
            }
            catch (Exception)
            {
                MyLog.LogError("Value Table Pirse  error. id:{0}.value:{1}", id, value);
                return idefault;
            }
        }
    }
}
