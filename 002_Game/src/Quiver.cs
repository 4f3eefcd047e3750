/*
 * Sums shake offsets from several decaying sine oscillations. Each Quiver turns its own elapsed
 * time into an offset along a fixed normalized direction, and the amplitude shrinks with every
 * cycle. QuiverManager owns a list of Quivers and advances each one by a slightly jittered fixed
 * step on every Update. It adds their offsets into m_Offset and drops the ones that have finished.
 * Read GetCurOffset after Update; the end event fires when the last oscillation is removed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
    public class Quiver
    {
        float m_fCurrentTime;
        float m_fEndTime;

        /// <summary>
        /// The constructor leaves this as the zero vector, so a Quiver gives no offset until
        /// SetQuiver sets a direction.
        /// </summary>
        Vector3 m_vDir;        //方向
        float m_fFrequency;    //频率
        float m_fRange;        //幅度
        /// <summary>
        /// Holds the per-cycle keep factor, which is 1 minus the attenuation given to SetQuiver and
        /// never below 0. It does not hold the attenuation itself. The default of 1 means no decay.
        /// </summary>
        float m_fAttenuation;  //衰减、影响vRange随着时间的变化

        public Quiver()
        {
            this.m_fCurrentTime = 0.0f;
            this.m_fEndTime = 1.0f;

            this.m_fFrequency = 200;
            this.m_fRange = 0.1f;
            this.m_fAttenuation = 1;
        }

        public void SetLiveTime(float fEndTime)
        {
            this.m_fEndTime = fEndTime;
        }

        public bool IsTimeOver()
        {
            return m_fCurrentTime >= m_fEndTime;
        }

        public void Reset()
        {
            this.m_fCurrentTime = 0.0f;
        }

        public void SetQuiver( Vector3 vDir
                             , float fFrequency
                             , float fRange
                             , float fAttenuation
                             , float fEndTime )
        {
            this.m_vDir        = vDir;
            this.m_vDir.Normalize();

            this.m_fFrequency  = fFrequency;
            this.m_fRange      = fRange;
            this.m_fAttenuation = Mathf.Max(1.0f - fAttenuation, 0.0f);
            this.m_fEndTime    = fEndTime;
        }


        public void Update(float random_time)
        {
            // The check runs before time is added, so the last step can carry the time one step
            // past m_fEndTime. After that the time stops growing.
            if (IsTimeOver())
            {
                return;
            }

            m_fCurrentTime += random_time;
        }

        /// <summary>
        /// 获取震动的偏移值
        /// </summary>
        public Vector3 Calculate()
        {
            float t = m_fCurrentTime;

            // The amplitude decays per cycle. With frequency 200 and attenuation 0.1 the factor is
            // 0.9, and at t = 0.01 (two cycles) the amplitude is range × 0.81.
            float vRange = m_fRange * Mathf.Pow(m_fAttenuation, m_fCurrentTime * m_fFrequency);

            float w = t * m_fFrequency * (2 * Mathf.PI);
            Vector3 vOffset = m_vDir * (vRange * Mathf.Sin(w));

            return vOffset;
        }
    }

    public class QuiverManager
    {
        public delegate void OnEndFun();

        Vector3 m_Offset;
        List<Quiver> m_quiver_list = new List<Quiver>();

        private event OnEndFun mOnEnd;

        public QuiverManager()
        {


        }

        public void AddEndEvent(OnEndFun endFun)
        {
            mOnEnd += endFun;
        }

        public void AddQuiver(Quiver quiver)
        {
            this.m_quiver_list.Add(quiver);
        }

        public void AddQuiver(Vector3 vDir
                             , float fFrequency
                             , float fRange
                             , float fAttenuation
                             , float fEndTime)
        {
            Quiver pQuiver = new Quiver();
            pQuiver.SetQuiver(vDir,
                              fFrequency,
                              fRange,
                              fAttenuation,
                              fEndTime);
            this.m_quiver_list.Add(pQuiver);
        }

        public Vector3 GetCurOffset()
        {
            return m_Offset;
        }

        public bool HasOffset()
        {
            return m_quiver_list.Count != 0;
        }

        public void Update()
        {
            if (!HasOffset()) return;

            //添加随机的偏移值
            int LIMIT = 20000;
            int randomValue = UnityEngine.Random.Range(0, LIMIT);
            // The jitter is (randomValue - 10000) × 1e-7, which lies between -0.001 and just under
            // +0.001. For example, 15000 adds 0.0005 to the fixed step.
            float delTime = Time.fixedDeltaTime + (randomValue - LIMIT/2) * 0.001f * 0.0001f;

            // The offset is rebuilt from zero on every call. Once the last oscillation is removed
            // it stays zero, because later calls return early.
            m_Offset = new Vector3(0, 0, 0);
           
            for (int i = m_quiver_list.Count - 1; i >= 0; i--)
            {
                Quiver quiver = m_quiver_list[i];
                // An oscillation that ran out during the previous Update is removed here, one call
                // later, and adds nothing this time.
                if (quiver.IsTimeOver())
                {
                    m_quiver_list.RemoveAt(i);
                    // Fires only when the list becomes empty, not on every removal.
                    if(m_quiver_list.Count == 0 && mOnEnd != null)
                    {
                        mOnEnd();
                    }     
                    continue;
                }

                quiver.Update(delTime);
                m_Offset += quiver.Calculate();
            }
        }
    }
}
