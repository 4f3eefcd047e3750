/*
 * Gathers resource names to preload, either plain or with a load callback, from direct names or
 * effect and sound table IDs. StartCatchAsync starts an async ResourceMgr load for each name not
 * yet in mLoadedRes and records it there. It then yields once per frame and reports loaded/total
 * progress until nothing is still loading. ClearCatch hands every loaded entry back to
 * ResourceMgr.
 */
using Game.Battles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ResourceCatchSet
    {
        public delegate void LoadResourceFun(UnityEngine.Object resObj);

        /// <summary>
        /// Names with a callback. The first callback registered for a name is kept, and later ones
        /// are ignored.
        /// </summary>
        Dictionary<string,LoadResourceFun> mDelegateCatchs = new Dictionary<string, LoadResourceFun>();

        /// <summary>
        /// Names without a callback. Empty names and duplicates are ignored.
        /// </summary>
        HashSet<string> mCatchs = new HashSet<string>();

        /// <summary>
        /// Keyed by name. A name already here is skipped, so a second StartCatchAsync does not load
        /// it again.
        /// </summary>
        public Dictionary<string, ResourceSet.ResourceInfo> mLoadedRes = new Dictionary<string, ResourceSet.ResourceInfo>();

        /// <summary>
        /// One instance is reused for every frame wait.
        /// </summary>
        WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

        public ResourceCatchSet()
        {
        }


        public void Catch(string profab)
        {
            if (string.IsNullOrEmpty(profab))
                return;

            if (!mCatchs.Contains(profab))
                mCatchs.Add(profab);
        }
        public void Catch(string profab, LoadResourceFun onLoad)
        {
            if (string.IsNullOrEmpty(profab))
                return;

            if (!mDelegateCatchs.ContainsKey(profab))
                mDelegateCatchs.Add(profab,onLoad);
        }

        /// <summary>
        /// Negative IDs and IDs with no table row are ignored.
        /// </summary>
        public void CatchEffect(int eff_id)
        {
            if (eff_id < 0)
                return;

            Game.Tables.EffectItem eff = TableMgr.singleton._Effect.GetItemByID(eff_id);
            if (null == eff)
                return;
            Catch(eff.effect);
        }

        

        public void CatchAudio(int id)
        {
            if (id < 0)
                return;

            Game.Tables.SoundItem sft = TableMgr.singleton._Sound.GetItemByID(id);
            if (null == sft)
                return;
            Catch(sft.sound);

        }

        /// <summary>
        /// 清楚catch资源
        /// </summary>
        public void ClearCatch()
        {
            // Emptying the map means a later StartCatchAsync loads everything again.
            foreach (var v in mLoadedRes.Values)
                ResourceMgr.singleton.DeleteResource(v);
            mLoadedRes.Clear();
        }

        /// <summary>
        /// Callback names are started before plain names, so a name in both only gets its callback
        /// registered. Progress is (total - loading) / total; for example, 10 entries with 3 still
        /// loading reports 0.7.
        /// </summary>
        public IEnumerable StartCatchAsync(DelegateT<float> progressCalback)
        {
            foreach (var delegateCatch in mDelegateCatchs)
            {
                if (mLoadedRes.ContainsKey(delegateCatch.Key))
                    continue;

                var tmp = ResourceMgr.singleton.AddResourceAsync(delegateCatch.Key, (ResourceSet.ResourceInfo info) =>
                {
                    if (null != delegateCatch.Value)
                        delegateCatch.Value(info.resObject);
                });
                // A null result is not recorded, so it does not count toward progress.
                if (tmp != null)
                    mLoadedRes.Add(delegateCatch.Key, tmp);
            }

            foreach (var c in mCatchs)
            {
                if (mLoadedRes.ContainsKey(c))
                    continue;
                var tmp = ResourceMgr.singleton.AddResourceAsync(c);
                if (tmp != null)
                    mLoadedRes.Add(c, tmp);
            }

            while (true)
            {
                // With no entries, nothing is loading, so the callback gets 1.0 at once and no
                // division by zero happens.
                int Length = mLoadedRes.Count;
                int curLoading = 0;

                foreach (var res in mLoadedRes.Values)
                {
                    // Entries without load info count as finished.
                    if (null != res.internalLoadInfo && res.internalLoadInfo.loadState == BaseLoadInfo.LoadState.Loding)
                        ++curLoading;
                }

                if (0 != curLoading)
                {
                    if (null != progressCalback)
                        progressCalback((Length - curLoading) * 1.0f / Length);
                    yield return waitForEndOfFrame;
                }
                else
                {
                    if (null != progressCalback)
                        progressCalback(1.0f);
                    break;
                }
            }
        }
    }
}
