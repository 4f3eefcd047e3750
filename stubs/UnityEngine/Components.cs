// A stand-in for the Unity engine, written for running this project's scripts off Unity: sound, camera, canvas, animation
// and physics components as plain data (nothing is drawn, heard or simulated).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Play keeps isPlaying true until Stop, where Unity clears it once a non-looping clip ends,
    /// and PlayOneShot does nothing.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public sealed class AudioListener : Behaviour { }

    public sealed class Camera : Behaviour { }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public float planeDistance = 100f;
    }

    public sealed class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public sealed class AnimationState
    {
        public float time, speed = 1f, length;
    }

    // Plays nothing: every clip ends at once.
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        public bool isPlaying { get; private set; }
        /// <summary>
        /// An unknown name gets a new state here, where Unity gives null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!mStates.TryGetValue(name, out s)) mStates[name] = s = new AnimationState();
                return s;
            }
        }
        public bool Play() { isPlaying = false; return true; }
        public bool Play(string animation) { return Play(); }
        public void Stop() { isPlaying = false; }
    }

    public sealed class Animator : Behaviour
    {
        public void Play(string stateName) { }
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void CrossFade(string stateName, float transitionDuration) { }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Never reports a hit, unlike Unity's ray test.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { point = ray.origin };
            return false;
        }
    }

    public sealed class Terrain : Behaviour { }

    public static class GL
    {
        public static void InvalidateState() { }
    }
}
