/*
 * Runs one command through a Waitting, Running, Finished, End lifecycle, driven by one Update call
 * per frame. Update does nothing while dependCmd has not ended. It then counts down delayTime,
 * starts the command, and advances a run timer up to maxRunTime; after that the command finishes
 * and lingers keepTime seconds before ending. Subclasses hook in through the OnStart, OnUpdate,
 * OnFixUpdate, OnFinish, OnCancel and OnEnd virtuals. ToCancel is the way to stop a command from
 * outside, since it runs OnCancel before ToEnd. Update's return value tells the owning CommandSet
 * whether to keep the command.
 */
using System;


namespace Game.Commands
{
    public abstract class BaseCommand
    {
        public enum Statues
        {
            Waitting,
            Running,
            Finished,
            End,
        }

        protected Statues mStatues = Statues.Waitting;


        protected bool mHasFinish = false;
        /// <summary>
        /// Run-time limit in seconds. A negative value means untimed, and the parameterless
        /// constructor sets float.MaxValue.
        /// </summary>
        float mMaxRunTime;
        float mTime;

        public float delayTime = 0;      //延迟启动时间
        protected float keepTime = 0;    //命令完成后 延长命令结束的时间 

        public BaseCommand()
        {
            SetMaxRunTime(float.MaxValue);
        }

        public BaseCommand(float time)
        {
            SetMaxRunTime(time);
        }

        public float scale
        {
            // Fraction of the run time used, e.g. mTime 1.5 of a 3.0 limit gives 0.5. A zero limit
            // reports 1, and under the default float.MaxValue limit it stays near 0.
            get { return mMaxRunTime == 0 ? 1 : mTime / mMaxRunTime; }
        }


        public bool isRunning
        {
            get { return mStatues == Statues.Running; }
        }

        public bool isWaitting
        {
            get { return mStatues == Statues.Waitting; }
        }


        public bool isEnd
        {
            get { return mStatues == Statues.End; }
        }

        public bool hasFinished
        {
            get { return mHasFinish; }
        }

        public BaseCommand dependCmd { get; set; }

        public float maxRunTime
        {
            get { return mMaxRunTime; }
        }

        public string name { get; set; }

        public event Action<BaseCommand> onStart;

        CommandSet mMgr;
        public CommandSet mgr
        {
            get { return mMgr; }
        }

        public void SetMaxRunTime(float time)
        {
            // Resetting the elapsed time here means a mid-run call restarts the timer.
            mTime = 0;
            mMaxRunTime = time;
        }

        public void SetMgr(CommandSet scenario)
        {
            mMgr = scenario;
        }

        private void ToRunning()
        {
            // The status changes before OnStart and the onStart event run, so either of them can
            // already finish or end the command.
            mStatues = Statues.Running;
            OnStart();
            if (onStart != null)
            {
                onStart(this);
            }
        }


        //外界 调用取消命令 （值执行 End）,外界不应直接调用 ToEnd，否则不会执行 OnCancel。
        public void ToCancel()
        {
            if (isEnd)
            {
                return;
            }
            OnCancel();
            ToEnd();
        }

        /// <summary>
        /// Only the first call reaches OnEnd. Calling this directly skips OnCancel.
        /// </summary>
        public void ToEnd()
        {
            if (isEnd)
            {
                return;
            }

            if (mStatues != Statues.End)
            {
                mStatues = Statues.End;
                OnEnd();
            }
        }

        //内部执行完了命令 则调用 ToFinish
        public void ToFinish()
		{
            if (isEnd)
            {
                return;
            }

            if (mStatues != Statues.Finished)
			{
                mHasFinish = true;
                mStatues = Statues.Finished;
                OnFinish();
	        }
        }

        public void UpdateRunning(FrameTimer ft)
        {
            // A negative limit calls OnUpdate every frame and never finishes by time.
            if (mMaxRunTime < 0)
            {
                OnUpdate(ft);
                return;
            }
            mTime += ft.deltaTime;
            if (mTime < mMaxRunTime)
            {
                OnUpdate(ft);
            }
            else
            {
                // The frame that reaches the limit finishes instead of calling OnUpdate, and
                // clamping makes scale read exactly 1. Example: limit 1.0 and deltas of 0.4 give
                // OnUpdate at 0.4 and 0.8, then finish at 1.2.
                mTime = mMaxRunTime;
                ToFinish();
            }
            
        }

        public void FixUpdate(float fixDeltaTime)
        {
            if (mStatues == Statues.Running)
            {
                OnFixUpdate(fixDeltaTime);
            }
        }

        public bool Update(FrameTimer ft)
        {
            // An unfinished dependency blocks everything, including the delay countdown. Returning
            // true keeps the command in its set.
            if (dependCmd != null && !dependCmd.isEnd)
            {
                return true;
            }
            switch (mStatues)
            {
                case Statues.Waitting:
                    // The frame that brings delayTime to zero or below still returns, so running
                    // starts on the next frame. Example: 0.1 with deltas of 0.06 waits two frames.
                    if (delayTime > 0)
                    {
                        delayTime -= ft.deltaTime;
                        return true;
                    }
                    ToRunning();
                    // Starting and the first timed step share a frame. This check skips the step
                    // if starting already finished or ended the command.
                    if (isRunning)
                    {
                        UpdateRunning(ft);
                    }
                    break;
                case Statues.Running:
                    UpdateRunning(ft);
                    break;
                case Statues.Finished:
                    // The command lingers while keepTime exceeds the frame delta. With keepTime 0
                    // it ends on the first Update after finishing.
                    if (keepTime <= ft.deltaTime)
                    {
                        ToEnd();
                    }
                    else
                    {
                        keepTime -= ft.deltaTime;
                    }
                    break;
            }
            // False once ended; CommandSet.Update removes the command on false.
            return !isEnd;
        }
        protected virtual void OnUpdate(FrameTimer ft)
        {
        }

        protected virtual void OnFixUpdate(float fixDeltaTime)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnCancel()
        {
        }

        protected virtual void OnFinish()
        {
        }
        protected virtual void OnEnd()
        {
        }
    }
}
