/*
 * Keeps a list of scenarios and updates them each frame. Create wraps an enumerable or an
 * enumerator in a new Scenario and adds it, and AddScenario takes one built elsewhere. Update
 * drops scenarios that have already ended before updating the rest, so a scenario that ends during
 * its update leaves the list on the next frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Game.Commands.Scenarios
{
	public class ScenarioMgr
    {
        ILog log;

        public ScenarioMgr(ILog _log)
        {
            log = _log;
        }


        List<Scenario> mScenarios = new List<Scenario>();

        #region 添加剧本

        public Scenario Create(IEnumerable _Enumerable)
		{
            var s = new Scenario();
            s.Create(_Enumerable.GetEnumerator());
            mScenarios.Add(s);
            return s;
        }

        public Scenario Create(IEnumerator _Enumrator)
        {
            var scenario = new Scenario();
            scenario.Create(_Enumrator);
            mScenarios.Add(scenario);
            return scenario;
        }

        public void AddScenario(Scenario scenario)
        {
            mScenarios.Add(scenario);
        }
        #endregion

        public void Update(FrameTimer ft)
        {
            int i = 0;
            // The index advances only when nothing is removed, so no entry is skipped.
            while (i < mScenarios.Count)
            {
                if (mScenarios[i].hasEnd)
                    mScenarios.RemoveAt(i);
                else
                {
                    mScenarios[i].Update(ft);
                    i++;
                }
            }

        }

    }

}
