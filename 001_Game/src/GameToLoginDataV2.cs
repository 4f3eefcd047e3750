/*
 * Serializable records: a key/value string pair, and a record of version, platform and system-type
 * fields plus a list of such pairs as configuration.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Game.Data;

namespace Game
{
	[Serializable]
	public class KVInfo
	{
		public string key;
		public string v;
	}

	[Serializable]
    public class GameToLoginDataV2
	{
        public string exeVersion;
        public string resVersion;
		public int platformid;
        public string systemType;
        public List<KVInfo> config;
	}
}
