/*
 * Plays background music (rows of the Sound table) in a loop on GameMain's background audio
 * source, while the player has sound switched on. A new track replaces the current one.
 */
using UnityEngine;

namespace Game
{
    public class BackgroundAudioManager : Singleton<BackgroundAudioManager>
    {
        public void PlaySound(int id)
        {
            if (GameMain.singleton == null || !GameMain.singleton.soundOpen)
                return;
            float volume;
            AudioClip clip = AudioManager.singleton.GetClip(id, out volume);
            if (clip == null)
                return;
            AudioSource source = GameMain.singleton.backgroundAudioSource;
            source.clip = clip;
            source.loop = true;
            source.volume = volume * GameMain.singleton.soundVolume;
            source.Play();
        }

        public void StopSound()
        {
            if (GameMain.singleton == null)
                return;
            GameMain.singleton.backgroundAudioSource.Stop();
        }
    }
}
