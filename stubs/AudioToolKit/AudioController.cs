// Stand-in for the AudioToolKit library: the controller plays an audio ID as an AudioObject (a game
// object with that ID, volume, delay and start time) and keeps the ones still playing. No sound is
// made.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AudioToolKit
{
    public class AudioController : MonoBehaviour
    {
        static AudioController instance;
        readonly List<AudioObject> playing = new List<AudioObject>();

        /// <summary>The one in the scene, else a new one.</summary>
        public static AudioController Instance
        {
            get
            {
                if (instance == null) instance = (AudioController)FindObjectOfType(typeof(AudioController)) ?? new GameObject("AudioController").AddComponent<AudioController>();
                return instance;
            }
        }

        public static AudioObject Play(string audioID) => Play(audioID, 1f, 0f, 0f);

        public static AudioObject Play(string audioID, Transform parentObj) =>
            Play(audioID, parentObj != null ? parentObj.position : Vector3.zero, parentObj);

        public static AudioObject Play(string audioID, float volume, float delay = 0f, float startTime = 0f) =>
            Play(audioID, Instance.transform.position, null, volume, delay, startTime);

        /// <summary>An empty ID plays nothing and gives null.</summary>
        public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj = null, float volume = 1f, float delay = 0f, float startTime = 0f)
        {
            if (string.IsNullOrEmpty(audioID)) return null;
            var go = new GameObject("AudioObject " + audioID);
            go.transform.parent = parentObj;
            go.transform.position = worldPosition;
            var audioObject = go.AddComponent<AudioObject>();
            audioObject.audioID = audioID;
            audioObject.volume = volume;
            audioObject.delay = delay;
            audioObject.startTime = startTime;
            Instance.playing.Add(audioObject);
            return audioObject;
        }

        public static List<AudioObject> GetPlayingAudioObjects(string audioID, bool includePausedAudio = false)
        {
            var list = Instance.playing;
            list.RemoveAll(a => a == null);
            return list.Where(a => a.audioID == audioID && (includePausedAudio || !a.IsPaused(true))).ToList();
        }
    }

    public class AudioObject : MonoBehaviour
    {
        public string audioID;
        public float pitch = 1f;
        public float volume = 1f;
        public float delay;
        public float startTime;
        bool paused;

        public void Pause() => paused = true;

        public bool IsPaused(bool returnTrueIfStillFadingOut = true) => paused;

        /// <summary>Ends it, after <paramref name="startToFadeTime"/> and then the fade, in game time.</summary>
        public void Stop(float fadeOutLength, float startToFadeTime)
        {
            if (fadeOutLength + startToFadeTime > 0f) Invoke(nameof(End), fadeOutLength + startToFadeTime);
            else End();
        }

        public void FadeOut(float fadeOutLength) => Stop(fadeOutLength, 0f);

        void End() => Destroy(gameObject);
    }
}
