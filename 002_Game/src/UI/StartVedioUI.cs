/*
 * Fades the animator into its In state on Play, then counts down two seconds in Update and fades
 * to Out once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class StartVedioUI : View
    {
        public Animator Anim;
        /// <summary>
        /// Zero or below means idle, and Update counts down only while this is positive.
        /// </summary>
        float time = 0;

        protected override void CreateImp(object val)
        {
        }
        void Update()
        {
            if (time > 0)
            {
                time -= Time.deltaTime;
                if (time <= 0)
                {
                    Anim.CrossFade("Out",0.1f);
                }
            }
        }
        public void Play()
        {
            Anim.CrossFade("In", 0.1f);
            // Calling Play again restarts the full two-second countdown.
            time = 2.0f;
        }
    }
}
