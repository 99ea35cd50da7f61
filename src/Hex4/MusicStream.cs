/*
 * Controls one music AudioSource on the same GameObject. FadeIn plays it at playbackVolume after a
 * delay, and FadeOut sets the target to zero so FixedUpdate lowers the volume until the source
 * stops. The enabled property decides whether a playing stream is actually heard.
 */
using UnityEngine;
using System.Collections;

namespace Alsanor.Hex4
{
    public class MusicStream : MonoBehaviour, IMusicStream
    {
        public float playbackVolume;
        private const float fadeSpeed = 0.01f;
        private float _targetVolume;
        private bool _playing = false;
        private bool _enabled = false;
        private bool _fadeIn = false;

        /// <summary>
        /// Hides Behaviour.enabled, so setting it never disables the component. It only starts or
        /// stops the source while the stream counts as playing, and only when the value changes.
        /// </summary>
        public new bool enabled
        {
            set
            {
                if (_playing)
                {
                    if (value && !_enabled)
                    {
                        GetComponent<AudioSource>().Play();
                    }
                    else if (!value && _enabled)
                    {
                        GetComponent<AudioSource>().Stop();
                    }
                }
                _enabled = value;
            }
        }

        void Awake()
        {
            GetComponent<AudioSource>().volume = _targetVolume = 0.0f;
        }

        void FixedUpdate()
        {
            // Moves the volume 0.01 per fixed step toward _targetVolume and clamps on arrival; for
            // example, 0.5 fades to 0 over 50 steps, and then the source is stopped.
            if (GetComponent<AudioSource>().volume < _targetVolume)
            {
                GetComponent<AudioSource>().volume += fadeSpeed;
                if (GetComponent<AudioSource>().volume >= _targetVolume)
                {
                    GetComponent<AudioSource>().volume = _targetVolume;
                }
            }
            else if (GetComponent<AudioSource>().volume > _targetVolume)
            {
                GetComponent<AudioSource>().volume -= fadeSpeed;
                if (GetComponent<AudioSource>().volume <= _targetVolume)
                {
                    GetComponent<AudioSource>().volume = _targetVolume;
                    if (_targetVolume == 0.0f)
                    {
                        GetComponent<AudioSource>().Stop();
                    }
                }
            }
        }

        public bool IsPlay()
        {
            return _playing;
        }

        public void FadeIn(float delay)
        {
            StopAllCoroutines();
            _fadeIn = true;

            StartCoroutine(DelayFadeIn(delay));
        }

        private IEnumerator DelayFadeIn(float delay)
        {
            yield return new WaitForSeconds(delay);

            // FadeOut clears _fadeIn, so a fade-in whose delay has ended gives up if a fade-out
            // came in between.
            if (!_fadeIn)
            {
                yield break;
            }

            _targetVolume = playbackVolume;

            // The volume is set at once, not ramped, so the stream is heard at full playbackVolume
            // as soon as the delay ends.
            GetComponent<AudioSource>().volume = _targetVolume;

            // With music disabled, the stream is still marked as playing but stays silent;
            // enabling it later calls Play.
            if (!GetComponent<AudioSource>().isPlaying && _enabled)
            {
                GetComponent<AudioSource>().Play();
            }
            _playing = true;
        }

        public bool FadeOut()
        {
            StopAllCoroutines();
            _fadeIn = false;

            bool wasPlaying = _playing;
            _targetVolume = 0.0f;
            _playing = false;
            return wasPlaying;
        }
    }
}
