/*
 * Audio service that does nothing. It plays no sound, GetMusicStream returns null, and FadeOut and
 * IsPlay both return false.
 */
namespace Alsanor.Hex4
{
    public class HeadlessAudioService : IAudioService
    {
        public void Play(AudioId audioEvent, bool vc)
        {
        }

        public void SetUserPreferences(bool musicEnabled, bool soundEnabled)
        {
        }

        /// <summary>
        /// Callers get null here, not a stream object.
        /// </summary>
        public IMusicStream GetMusicStream(MusicStreamId id)
        {
            return null;
        }

        public void Crossfade(MusicStreamId from, MusicStreamId to)
        {
        }
        
        public void FadeIn(MusicStreamId id, float delay = 0f)
        {
        }

        public bool FadeOut(MusicStreamId id)
        {
            return false;
        }
        
        public bool IsPlay(MusicStreamId id)
        {
            return false;
        }
    }
}
