/*
 * Gives one lazily created instance: the first read of instance constructs it and runs init, and
 * later reads return that same object.
 */
using Game;
using Game.UI;
using UnityEngine;

namespace Game
{
	public class AnchorMgr
	{
		private static AnchorMgr _instance;
		public AnchorMgr()
		{

		}

		public static AnchorMgr instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AnchorMgr();
					_instance.init();
					return _instance;
				}
				else
				{
					return _instance;
				}
			}
		}

		public void init()
		{

		}

	}
}
