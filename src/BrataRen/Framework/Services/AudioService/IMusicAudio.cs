/*
 * Extends IAudio with music selection, playback, muting and pausing, plus stopping and pausing
 * looped effects.
 */
namespace BrataRen.Framework.Services.AudioService {
  public interface IMusicAudio : IAudio, IProvider {
    
    void PlayMusic(float volume = 1f, float pitch = 1f);
    bool IsMusicMuted();
    void SetMusic(Music music);
    void ToggleMusic();
    void StopEffect(string effect);
    void PauseLoopingSounds ();
    void UnpauseLoopingSounds ();
    void PauseMusic ();
    void UnpauseMusic ();
  }
}
