/*
 * Audio provider contract to play named effects with volume, pitch and looping, and to toggle
 * mute.
 */
using UnityEngine;

namespace BrataRen.Framework.Services.AudioService {
  public interface IAudio : IProvider {
    void PlayEffect (string effect, float volume = 1f, float pitch = 1f, bool isLoop = false);
    bool IsMuted ();
    void ToggleAudio ();
  }
}
