/*
 * Holds the client config. The constructor reads the text asset "Config/GameConfig" through
 * Resources and parses it as JSON, so config is usable from the moment the singleton exists.
 * Init is the start-up coroutine: it waits one frame, reports the loaded settings and then calls
 * the given action, which is how GameMain reaches InitEnd.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Game
{
    public class GameConfig : Singleton<GameConfig>
    {
        public const string CONFIG_PATH = "Config/GameConfig";

        Config mConfig;

        public GameConfig()
        {
            mConfig = Load();
        }

        public Config config { get { return mConfig; } }

        /// <summary>
        /// A missing or unreadable asset is logged and leaves an empty config, so readers still
        /// get a non-null object.
        /// </summary>
        static Config Load()
        {
            Config cfg = null;
            try
            {
                TextAsset asset = Resources.Load<TextAsset>(CONFIG_PATH);
                if (asset != null)
                    cfg = JsonUtility.FromJson<Config>(asset.text);
                else
                    MyLog.LogError("GameConfig not find {0}", CONFIG_PATH);
            }
            catch (Exception e)
            {
                MyLog.LogError("GameConfig load {0} error:{1}", CONFIG_PATH, e);
            }
            if (cfg == null)
                cfg = new Config();
            if (cfg.drabeViaConfig == null)
                cfg.drabeViaConfig = new DrabeViaConfig();
            return cfg;
        }

        public IEnumerator Init(Action onDone)
        {
            yield return null;
            MyLog.Log("GameConfig LoginUrl:{0},ExeVersion:{1},BigVersionName:{2},MinResourceVersion:{3},isPc:{4}",
                mConfig.LoginUrl, mConfig.ExeVersion, mConfig.BigVersionName, mConfig.MinResourceVersion, mConfig.isPc);
            if (onDone != null)
                onDone();
        }
    }
}
