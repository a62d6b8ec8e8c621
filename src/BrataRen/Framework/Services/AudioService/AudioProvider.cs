/*
 * Awake builds every source and must run before any play call, and Start reads the stored mute
 * flags, so the data store must be ready by then. Effects are found in the asset by name and music
 * by its Music value. Muting stops sound but leaves clips assigned, so unmuting music can play its
 * clip again at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Services.AudioService {
  /// <summary>
  /// Plays the effects and music of the AudioData asset through AudioSources on its own hidden
  /// host object. The sound and music mute flags are kept in the data store under SettingsType.SFX
  /// and SettingsType.MUSIC. One-shot effects take turns on a fixed set of sources; each looping
  /// effect keeps a source of its own, found by its name.
  /// </summary>
  public class AudioProvider : IMusicAudio {
    /// <summary>
    /// Size of the one-shot pool: with 8, the ninth overlapping effect takes source 0 and cuts off
    /// whatever it was still playing.
    /// </summary>
    const int EFFECT_SOURCES = 8;

    AudioData audioData;
    GameObject host;
    AudioSource musicSource;
    readonly List<AudioSource> effectSources = new List<AudioSource>();
    readonly Dictionary<string, AudioSource> loopingSources = new Dictionary<string, AudioSource>();
    /// <summary>
    /// Index of the pool source the next one-shot plays on; it wraps at the pool size.
    /// </summary>
    int nextEffectSource;
    bool isMuted;
    bool isMusicMuted;

    public void Awake () {
      audioData = Resources.Load<AudioData>("AudioData");
      host = new GameObject("AudioProvider");
      Object.DontDestroyOnLoad(host);
      musicSource = host.AddComponent<AudioSource>();
      musicSource.loop = true;
      for (int i = 0; i < EFFECT_SOURCES; i++) {
        effectSources.Add(host.AddComponent<AudioSource>());
      }
    }

    public void Start () {
      // The stored value is the muted state, so a missing key, read as false, means sound is on.
      isMuted = GameServices.GetDB().GetBool(SettingsType.SFX, false);
      isMusicMuted = GameServices.GetDB().GetBool(SettingsType.MUSIC, false);
    }

    public void Destroy () {
    }

    public void PlayEffect (string effect, float volume = 1f, float pitch = 1f, bool isLoop = false) {
      // Effects asked for while muted are dropped, not queued, so a looping effect requested now
      // does not start on unmute.
      if (isMuted) {
        return;
      }

      AudioSource source;
      if (isLoop) {
        // The same name reuses its source, so replaying a looping effect restarts it rather than
        // layering a second copy.
        if (!loopingSources.TryGetValue(effect, out source)) {
          source = host.AddComponent<AudioSource>();
          loopingSources.Add(effect, source);
        }
      } else {
        source = effectSources[nextEffectSource];
        // With 8 sources and index 7, this effect plays on source 7 and the next one on source 0.
        nextEffectSource = (nextEffectSource + 1) % effectSources.Count;
      }

      source.clip = audioData.GetEffectClip(effect);
      source.volume = volume;
      source.pitch = pitch;
      // Pool sources thus play once, while each looping source repeats until StopEffect or a mute
      // stops it.
      source.loop = isLoop;
      source.Play();
    }

    public void StopEffect (string effect) {
      AudioSource source;
      // Only looping effects can be stopped by name; a one-shot always plays to its end.
      if (loopingSources.TryGetValue(effect, out source)) {
        source.Stop();
      }
    }

    public bool IsMuted () {
      return isMuted;
    }

    /// <summary>
    /// Muting also silences the effects already playing.
    /// </summary>
    public void ToggleAudio () {
      isMuted = !isMuted;
      GameServices.GetDB().SetBool(SettingsType.SFX, isMuted, true);
      // Unmuting restarts nothing; effects sound again only on their next PlayEffect call.
      if (isMuted) {
        foreach (var source in effectSources) source.Stop();
        foreach (var source in loopingSources.Values) source.Stop();
      }
    }

    public void SetMusic (Music music) {
      AudioClip clip = audioData.GetMusic(music);
      // Setting the current clip again leaves it playing; a new clip stops the old one and stays
      // silent until PlayMusic.
      if (musicSource.clip != clip) {
        musicSource.Stop();
        musicSource.clip = clip;
      }
    }

    public void PlayMusic (float volume = 1f, float pitch = 1f) {
      musicSource.volume = volume;
      musicSource.pitch = pitch;
      // New volume and pitch apply to a track already playing without restarting it; while music
      // is muted nothing starts.
      if (!isMusicMuted && !musicSource.isPlaying) {
        musicSource.Play();
      }
    }

    public bool IsMusicMuted () {
      return isMusicMuted;
    }

    public void ToggleMusic () {
      isMusicMuted = !isMusicMuted;
      GameServices.GetDB().SetBool(SettingsType.MUSIC, isMusicMuted, true);
      if (isMusicMuted) {
        musicSource.Stop();
      } else if (musicSource.clip != null) {
        musicSource.Play();
      }
    }

    public void PauseLoopingSounds () {
      foreach (var source in loopingSources.Values) source.Pause();
    }

    public void UnpauseLoopingSounds () {
      foreach (var source in loopingSources.Values) source.UnPause();
    }

    public void PauseMusic () {
      musicSource.Pause();
    }

    public void UnpauseMusic () {
      // A muted track stays stopped, so unpausing must not bring it back.
      if (!isMusicMuted) {
        musicSource.UnPause();
      }
    }
  }
}
