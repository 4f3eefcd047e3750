/*
 * Declares an empty singleton type; any behaviour comes from Singleton<VideoMgr>.
 */
using UnityEngine;
using Game.Platform;

namespace Game.Platform
{
	public class VideoMgr : Singleton<VideoMgr>
	{
	}
}
