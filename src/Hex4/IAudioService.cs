/*
 * Audio contract: plays AudioId sounds, takes music and sound preferences, and controls
 * MusicStreamId streams with fades, crossfades and a playing check.
 */
namespace Alsanor.Hex4 {
    public interface IAudioService {

        void Play(AudioId audioId, bool volumeCtr = true);

        void SetUserPreferences(bool musicEnabled, bool soundEnabled);

        IMusicStream GetMusicStream(MusicStreamId id);

        void Crossfade(MusicStreamId from, MusicStreamId to);

        void FadeIn(MusicStreamId id, float delay = 0);

        bool FadeOut(MusicStreamId id);

        bool IsPlay(MusicStreamId id);
    }
}
