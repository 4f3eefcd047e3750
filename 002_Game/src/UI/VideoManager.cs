/*
 * Plays a URL as a full-screen handheld movie with a black background and minimal controls.
 */
using UnityEngine;

namespace Game.UI
{
    public class VideoManager : global::CSingleton<VideoManager>
    {
        public void PlayVideo(string url)
        {
            Handheld.PlayFullScreenMovie(url, Color.black, FullScreenMovieControlMode.Minimal);
        }
    }
}
