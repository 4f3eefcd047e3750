/*
 * Shows the remaining punishment time as an mm:ss countdown and lets the player spend one
 * clear-punishment use. CreateImp takes seconds left as nTipoffTime minus the current time, Init
 * draws them and subscribes to a per-second timer, and TipoffCount counts down and closes the view
 * at zero. The timer handle is removed both when the countdown ends and in Destroy.
 */
using System.Runtime.CompilerServices;
using Game.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{ 
	public class TipoffTipsUI : View
	{
		[SerializeField] private Text txtCount;

		[SerializeField] private Text LastTime;

		[SerializeField] private Text txtTips;

		[SerializeField] private Button UseVipBtn;

		private int m_nSecond = 0;

		private TimeBaseMgr.IEventHandle TipoffHandle = null;

		protected override void CreateImp(object val)
		{
			m_nSecond = Player.Me.data.nTipoffTime - TimeMgr.singleton.second;
			Init(m_nSecond);
		}

		void Init(int nSecond)
		{
			// At zero or below nothing is drawn or subscribed, and the view is not closed here.
			if (nSecond > 0)
			{
				// Example: 125 seconds gives 2 and 5, shown as 02:05.
				int nMinute = m_nSecond / 60;
				int nSec = m_nSecond % 60;
				string second = string.Format("{0:D2}:{1:D2}", nMinute, nSec);
				LastTime.text = Singleton<ClientString>.singleton.GetClientString(10023, second);
				// The null check keeps a repeated Init from adding a second timer subscription.
				if (TipoffHandle == null)
				{
					TipoffHandle = TimeMgr.singleton.AddEvent(TimeEvent.TIMER_EVENT_SECOND, TipoffCount);
				}

				txtTips.text = Singleton<ClientString>.singleton.GetClientString(51100);

				txtCount.text = Singleton<ClientString>.singleton.GetClientString(60105, Player.Me.data.remain_Clear_Punish_Time);

				// The button is disabled when no clear uses remain.
				if (Player.Me.data.remain_Clear_Punish_Time <= 0)
				{
					UseVipBtn.interactable = false;
				}
				else
				{
					UseVipBtn.interactable = true;
				}
			}
		}

		void TipoffCount(TimeInfo t)
		{
			m_nSecond--;
			if (m_nSecond > 0)
			{
				int nMinute = m_nSecond / 60;
				int nSec = m_nSecond % 60;
				string second = string.Format("{0:D2}:{1:D2}", nMinute, nSec);
				LastTime.text = Singleton<ClientString>.singleton.GetClientString(10023, second);
			}
			else
			{
				RemoveTipoffHandle();
				Close();
			}
		}

		public void onClearTipffCount()
		{
			Player.Me.SendR("CostClearPunishTime").OnResult = (obj) =>
			{
				int nRemainTime = (int) obj;
				// A negative reply means no uses left: the count becomes 0 and the view stays
				// open.
				if (nRemainTime < 0)
				{
					Player.Me.data.remain_Clear_Punish_Time = 0;
					return;
				}

				Player.Me.data.remain_Clear_Punish_Time = nRemainTime;
				// Zeroing nTipoffTime lifts the stored punishment locally before the view closes.
				Player.Me.data.nTipoffTime = 0;
				if ((int) obj >= 0)
				{
					Close();
					Singleton<TipMgr>.singleton.ShowItem(Singleton<ClientString>.singleton.GetClientString(51101));
				}
					
			};
		}

		public override void Destroy()
		{
			base.Destroy();
			RemoveTipoffHandle();
		}

		void RemoveTipoffHandle()
		{
			if (TipoffHandle != null && TimeMgr.singleton != null)
			{
				TimeMgr.singleton.RemoveEvent(TipoffHandle);
				TipoffHandle = null;
			}
		}
	}
}
