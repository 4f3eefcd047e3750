/*
 * Steps a script written as an enumerator, at most one MoveNext per frame, and pauses on what the
 * script yields. WaitForSecond pauses for its seconds, WaitOneFrame for one frame, a BaseCommand
 * until that command ends, and any IKeepWait while IsKeep returns true. Any other yielded value,
 * null included, just moves on at the next frame. When the enumerator runs out, or none was given,
 * the scenario ends once and raises OnEnd.
 */
using System.Collections;
using System.Collections.Generic;

namespace Game.Commands.Scenarios
{
    public class Scenario
    {
        IEnumerator enumrator;      //枚举器

        public bool hasEnd
        {
            get
            {
                return mHasEnd;
            }
        }

        bool mHasEnd = false;


        //脚本停顿参数
        float WaiteTime = 0;
        IKeepWait keepWait;

        public event DelegateT<Scenario> OnEnd;

        public Scenario() { 

        }

        /// <summary>
        /// 创建剧本
        /// </summary>
        /// <param name="_Enumrator"></param>
        public void Create(IEnumerator _Enumrator)
		{
            enumrator = _Enumrator;
        }

		/// <summary>
		/// 剧本更新
		/// </summary>
		/// <param name="ft"></param>
		public void Update(FrameTimer ft)
        {
            // An ended scenario ignores further updates.
            if (mHasEnd)
                return;

            // The frame that uses up the wait also advances the script. Example: WaiteTime 0.05
            // with deltas of 0.02 leaves 0.03, then 0.01, and the script steps on the third frame.
            if(WaiteTime > 0)
            {
                if(WaiteTime > ft.deltaTime)
                {
                    WaiteTime -= ft.deltaTime;
                    return;
					
                }
                else
                {
                    WaiteTime = 0;
                }
                   
            }

            // Polled after the timed wait. When the wait stops holding, the script steps in the
            // same frame.
            if(keepWait != null)
            {
                if (keepWait.IsKeep())
                {
                    return;
                }
                else
                {
                    keepWait = null;
                }
                   
            }
            if (enumrator != null)
            {

                if (enumrator.MoveNext())
                {
                    object current = enumrator.Current;
                    if (current is WaitForSecond)
                    {
                        WaiteTime = (current as WaitForSecond).endTime;
                        return;
                    }

                    if(current is WaitOneFrame)
                    {
                        return;
                    }

                    if (current is BaseCommand)
                    {
                        BaseCommand cmd = (current as BaseCommand);
                        // The scenario only watches the command, so whatever runs it must bring it
                        // to End for the script to continue.
                        keepWait = new KeepWait(() => { return !cmd.isEnd; });
                        return;
                    }

                    if(current is IKeepWait)
                    {
                        keepWait = current as IKeepWait;
                        return;
                    }
                }
                else
                {
                    enumrator = null;
                    End();
                }
            }
            else
            {
                End();
            }
        }

        /// <summary>
        /// The flag keeps OnEnd from being raised twice.
        /// </summary>
        void End()
        {
            if (!mHasEnd)
            {
                mHasEnd = true;
                if (OnEnd != null)
                    OnEnd(this);
            }
               
        }
    }
}
