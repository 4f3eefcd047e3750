/*
 * Two string checkers built on StringCheckMgr, each exposing its last constructed instance as a
 * static singleton. Init blacklists character U+007F and every non-empty string from its
 * TableBaseMgr table, so that table must be loaded first. The chat checker also passes the ranges
 * 0–9 and 11–31 to AddBlackChars.
 */
namespace Game {
	public class NameCheckMgr : StringCheckMgr,ISingleton
	{
		static NameCheckMgr s_singleton;

		/// <summary>
		/// Each construction replaces the static instance, and ClearSingleton sets it back to null.
		/// </summary>
		public NameCheckMgr() { s_singleton = this; }

		public void ClearSingleton() { s_singleton = null; }

		public static NameCheckMgr singleton
		{
			get { return s_singleton;}
		}

		public void Init()
		{
			this.addBlackChar('\u007F');

			var items = TableBaseMgr.singleton.blackStrings.items;
			for (int i = 0; i < items.Length; i++)
			{
				if (string.IsNullOrEmpty(items[i].m_value))
					continue;
				addBlackStr(items[i].m_value);
			}
		}
	}

	public class ChatCheckMgr : StringCheckMgr,ISingleton
	{
		static ChatCheckMgr s_singleton;

		public ChatCheckMgr() { s_singleton = this; }

		public void ClearSingleton() { s_singleton = null; }

		public static ChatCheckMgr singleton
		{
			get { return s_singleton;}
		}

		public void Init()
		{
			this.AddBlackChars(0, 9);
			this.AddBlackChars(11, 31);
			this.addBlackChar('\u007F');

			var items = TableBaseMgr.singleton.chatBlackStrings.items;
			for (int i = 0; i < items.Length; i++)
			{
				if (string.IsNullOrEmpty(items[i].m_value))
					continue;
				addBlackStr(items[i].m_value);
			}

		}

	}
}
