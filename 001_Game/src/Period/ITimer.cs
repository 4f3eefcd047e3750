namespace Game.Period
{
    public interface ITimer
    {
        //计时器ID
        int id { get; }

        eTimerState state { get; }

        ITimer dependTimer { get; }

        void SetDependTimer(ITimer _depend);

        bool CanStart(TimeInfo last, TimeInfo cur);

        bool CanInterval(TimeInfo last, TimeInfo cur);

        bool CanStop(TimeInfo last, TimeInfo cur);

        /// <summary>
        /// 计时器执行更新
        /// 每帧执行
        /// </summary>
        /// <param name="last">上次更新时间</param>
        /// <param name="cur">当前更新时间</param>
        void Update(TimeInfo last, TimeInfo cur);

        /// <summary>
        /// 关联一个事件响应者指针
        /// </summary>
        /// <param name="pEventResponder"></param>
        void AttachAndRegEventResponder(ITimerEventResponder pEventResponder);

        /// <summary>
        /// 解除并注销一个事件响应者指针
        /// </summary>
        /// <param name="pEventResponder"></param>
        void UnRegAndDeleteEventResponder(ITimerEventResponder pEventResponder);
    }

    public enum eTimerState
    {
        eWait,      //等待启动
        eRunning,   //开始启动
        eDestroy,   //等待销毁
    }
}
