/*
 * Plays one-shot sound effects and fades music streams using data set up in the scene.
 * AudioRegistry holds the sound AudioSource, a list pairing AudioId values with clips, and a
 * MusicStream array indexed by the integer value of MusicStreamId. SetUserPreferences gates sounds
 * and switches every stream.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Alsanor.Utils;

namespace Alsanor.Hex4
{
	[Serializable]
	public class EventAudioClip
	{
		public AudioId audioId;
		public AudioClip audioClip;
	}

	public class AudioRegistry : MonoBehaviour
	{
		public AudioSource soundAudioSource;
		public List<EventAudioClip> audioMap;
        public MusicStream[] musicStreams;
    }

	/// <summary>
	/// AudioService
	/// Handles all kind of music and sound events and offers settings.
    /// Fails silently if AudioClip is not yet loaded
	/// </summary>
	public class AudioService : MonoBehaviour, IAudioService
	{
        public AudioRegistry audioRegistry;

        private bool _musicEnabled = false;
        private bool _soundEnabled = false;
        private float lastSoundTime = 0;

        public IMusicStream GetMusicStream(MusicStreamId id)
        {
            int i = (int)id;
            // Ids outside the array give null, so the callers below turn an unknown id into a
            // no-op or false.
            return i < 0 || i >= audioRegistry.musicStreams.Length ? null : audioRegistry.musicStreams[i];
        }


        public bool IsPlay(MusicStreamId id)
        {
            IMusicStream s = GetMusicStream(id);
            return s != null ? s.IsPlay() : false;
        }

        public void Crossfade(MusicStreamId from, MusicStreamId to)
        {
            // The new stream starts 2 s later only if FadeOut reports the old one was playing,
            // which gives the fade-out time to run.
            FadeIn(to, FadeOut(from) ? 2.0f : 0.0f);
        }

        public void FadeIn(MusicStreamId id, float delay = 0.0f)
        {
            IMusicStream s = GetMusicStream(id);
            if (s != null)
            {
                s.FadeIn(delay);
            }
        }

        public bool FadeOut(MusicStreamId id)
        {
            IMusicStream s = GetMusicStream(id);
            return s != null ? s.FadeOut() : false;
        }

        public void Play(AudioId audioId, bool volumeCtr = true)
        {
            if (_soundEnabled)
            {
                for (int i = 0; i < audioRegistry.audioMap.Count; ++i)
                {
                    EventAudioClip c = audioRegistry.audioMap[i];
                    // Matching entries whose clip is missing or not ready are passed over; the
                    // first ready match plays and then the loop stops.
                    if (c.audioId == audioId && c.audioClip != null && c.audioClip.isReadyToPlay)
                    {
                        try
                        {
                            // Sounds under 0.08 s apart step the volume down by 0.08 to a floor of
                            // 0.08: four such sounds play at 0.26, 0.18, 0.10 and 0.08, and a
                            // longer pause restores 0.26.
                            if (volumeCtr && Time.time - lastSoundTime < 0.08f)
                            {
                                audioRegistry.soundAudioSource.volume = Math.Max(0.08f, audioRegistry.soundAudioSource.volume - 0.08f);
                            }
                            else
                            {
                                audioRegistry.soundAudioSource.volume = 0.26f;
                            }
                            // Updated even when volumeCtr is false, so an uncontrolled sound still
                            // counts toward the spacing of the next one.
                            lastSoundTime = Time.time;
                            audioRegistry.soundAudioSource.PlayOneShot(c.audioClip);
                        }
                        catch(Exception e)
                        {
                            Log.Error("AUDIO : Failed to play sound for " + audioId.ToString(), e.Message + e.StackTrace);
                        }
                        break;
                    }
                }
            }
        }

        public void SetUserPreferences(bool musicEnabled, bool soundEnabled)
        {
            _musicEnabled = musicEnabled;
            _soundEnabled = soundEnabled;

            for (int i = 0; i < audioRegistry.musicStreams.Length; ++i)
            {
                IMusicStream s = audioRegistry.musicStreams[i];
                // Sets MusicStream's own enabled property, which starts or stops the source of a
                // stream that is already playing.
                s.enabled = _musicEnabled;
            }
        }
    }
}
