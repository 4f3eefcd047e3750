/*
 * Plays sound effects (rows of the Sound table) once each on GameMain's UI audio source, while
 * the player has audio switched on. Clips are loaded once and kept for the session.
 */
using System.Collections.Generic;
using Game.Tables;
using UnityEngine;

namespace Game
{
    public class AudioManager : Singleton<AudioManager>
    {
        ResourceSet mResources = new ResourceSet();
        Dictionary<int, AudioClip> mClips = new Dictionary<int, AudioClip>();

        public override void ClearSingleton()
        {
            base.ClearSingleton();
            mClips.Clear();
            mResources.Destroy();
        }

        /// <summary>
        /// Returns null, with the volume at 0, for an unknown id or a sound that does not load.
        /// </summary>
        public AudioClip GetClip(int id, out float volume)
        {
            volume = 0f;
            SoundItem item = TableMgr.singleton._Sound.GetItemByID(id);
            if (item == null)
            {
                MyLog.LogWarning("sound not find id={0}", id);
                return null;
            }
            volume = item.volume > 0f ? item.volume : 1f;
            AudioClip clip;
            if (!mClips.TryGetValue(id, out clip))
            {
                clip = mResources.AddResource(item.sound) as AudioClip;
                mClips[id] = clip;
            }
            return clip;
        }

        public void PlayAudio(int id)
        {
            if (GameMain.singleton == null || !GameMain.singleton.audioOpen)
                return;
            float volume;
            AudioClip clip = GetClip(id, out volume);
            if (clip == null)
                return;
            GameMain.singleton.uiAudioSource.PlayOneShot(clip, volume * GameMain.singleton.soundVolume);
        }

        public void StopAudio()
        {
            if (GameMain.singleton == null)
                return;
            GameMain.singleton.uiAudioSource.Stop();
        }
    }
}
