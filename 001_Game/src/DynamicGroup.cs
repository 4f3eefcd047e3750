/*
 * Stores one-way relationships between numbered groups in a nested table from group to group to
 * eGroupState, so A's state toward B can differ from B's toward A. Every setter goes through
 * SetSingleState. SetSingleState creates the inner table on demand, overwrites any earlier entry,
 * and adds one to dataFlag per entry written. TryGet returns false when no entry exists.
 */
using System.Collections.Generic;

namespace Game
{
    public class DynamicGroup
    {
        public const int NeutralGroup = 0;       // 中立组
        public const int EnemyGroup = 1;         // 敌人组
        public const int PlayerFirstTeamGroup = 101; // 玩家方第一队

        Dictionary<int, Dictionary<int, eGroupState>> groupTable =
            new Dictionary<int, Dictionary<int, eGroupState>>();

        /// <summary>
        /// Counts entries written, e.g. SetDoubleState adds 2. SetGroupData leaves it unchanged.
        /// </summary>
        public int dataFlag
        {
            get;
            protected set;
        }
        //设置单向关系
        public void SetSingleState(eGroupState state, int group_1, int group_2)
        {
            Dictionary<int, eGroupState> val;
            if (!this.groupTable.TryGetValue(group_1, out val))
            {
                val = new Dictionary<int, eGroupState>();
                this.groupTable.Add(group_1, val);
            }
            val[group_2] = state;
            dataFlag++;
        }

        //设置单向关系
        public void SetSingleState(eGroupState state, eGroupState inverseState, int group_1, int group_2)
        {
            SetSingleState(state, group_1, group_2);
            SetSingleState(inverseState, group_2, group_1);
        }

        /// <summary>
        /// Writes the same one-way state from group_1 to each listed group. An empty list changes
        /// nothing.
        /// </summary>
        public void SetSingleStatesWithFirstGroup(eGroupState state, int group_1, params int[] groups)
        {
            foreach (var group_2 in groups)
            {
                SetSingleState(state, group_1, group_2);
            }
        }


        //以第一个分组为基础，强制设置
        public void SetSingleStatesWithFirstGroup(eGroupState state, eGroupState inverseState, int group_1, params int[] groups)
        {
            foreach (var group_2 in groups)
            {
                SetSingleState(state, inverseState, group_1, group_2);
            }
        }



        //设置双向关系
        public void SetDoubleState(eGroupState state, int group_1, int group_2)
        {
            //正向
            SetSingleState(state, group_1, group_2);

            //反向
            SetSingleState(state, group_2, group_1);

        }



        //以第一个分组为基础，强制设置
        public void SetDoubleStatesWithFirstGroup(eGroupState state,int group_1,params int[] groups)
        {
            // Writes the same state in both directions between group_1 and each listed group, two
            // entries per group.
            foreach (var group_2 in groups)
            {
                SetDoubleState(state, group_1, group_2);
            }
        }



        //以第一个分组为基础，强制设置
        public void SetDoubleStatesWithFirstGroup(eGroupState state, eGroupState inverseState, int group_1, params int[] groups)
        {
            // Same effect as the two-state SetSingleStatesWithFirstGroup: state from group_1 to
            // each group, and inverseState back.
            foreach (var group_2 in groups)
            {
                SetSingleState(state, inverseState, group_1, group_2);
            }
        }

        //替换全部分组关系数据
        public void SetGroupData(Dictionary<int, Dictionary<int, eGroupState>> _data)
        {
            // Adopts the given table itself rather than a copy, so later setters write into the
            // caller's dictionaries.
            groupTable = _data;
        }

        //尝试获取两个组的关系
        public bool TryGet(int group_1, int group_2, out eGroupState state)
        {
            // state stays Neutral when the table or the outer key is missing. A missing inner key
            // leaves it at the enum's default value, which TryGetValue writes.
            state = eGroupState.Neutral;

            if (groupTable.Count == 0)
                return false;
            Dictionary<int, eGroupState> val;
            if (!this.groupTable.TryGetValue(group_1, out val))
            {
                return false;
            }
            if (!val.TryGetValue(group_2, out state))
            {
                return false;
            }
            return true;
        }
    }
}
