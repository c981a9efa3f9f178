/*
 * Keeps one music player alive across scene loads and crossfades between tracks. The first
 * instance persists. A later one from a newly loaded scene hands its clip to the persistent
 * instance for a crossfade when the clips differ, then destroys itself. Each crossfade adds a
 * fresh AudioSource, fades it up while the old one fades down, and removes the old one at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicController : MonoBehaviour
{
  public static MusicController instance;

  [SerializeField] private float maxVolume;
  [SerializeField] private float crossFadeTime;

  void Awake()
  {
    if (instance == null)
    {
      instance = this;
    }
    else if (instance != this)
    {
      // during a crossfade the last source holds the incoming track
      AudioSource[] playing = instance.GetComponents<AudioSource>();
      if (playing[playing.Length - 1].clip != GetComponent<AudioSource>().clip)
      {
        instance.Crossfade(GetComponent<AudioSource>().clip, crossFadeTime);
      }
      Destroy(gameObject);
    }
    DontDestroyOnLoad(gameObject);
  }

  private void Start()
  {
    GetComponent<AudioSource>().volume = 0;
    StartCoroutine(FadeIn(crossFadeTime, maxVolume));
  }

  private IEnumerator FadeIn(float fadeTime, float volume)
  {
    float timer = 0;
    AudioSource audioSource = GetComponent<AudioSource>();
    while (timer <= fadeTime)
    {
      timer += Time.deltaTime;
      audioSource.volume = (timer / fadeTime) * volume;
      yield return null;
    }
    audioSource.volume = volume;
  }

  public void Crossfade(AudioClip audioClip, float? fadeTime)
  {
    // Stopping any running fade-in or crossfade keeps two coroutines from driving the volumes at
    // once; a null time falls back to crossFadeTime.
    StopAllCoroutines();
    StartCoroutine(ChangeAudioClip(audioClip, fadeTime ?? crossFadeTime, maxVolume));    
  }

  IEnumerator ChangeAudioClip(AudioClip newAudioClip, float fadeTime, float volume)
  {
    AudioSource[] audioSources = GetComponents<AudioSource>();
    AudioSource audioSource;
    // Two sources mean a crossfade was interrupted: the first is removed and the second is faded
    // out from its current volume.
    if (audioSources.Length > 1)
    {
      Destroy(audioSources[0]);
      audioSource = audioSources[1];
    }
    else
    {
      audioSource = audioSources[0];
    }
    float timeElapsed = 0f;
    float initialVolume = audioSource.volume;

    AudioSource newAudio = gameObject.AddComponent<AudioSource>();
    newAudio.clip = newAudioClip;
    newAudio.loop = audioSource.loop;
    newAudio.Play();
    while (timeElapsed < fadeTime)
    {
      // Linear fades: with fadeTime 1, at 0.5 s the old source is at half its starting volume and
      // the new one at half of volume.
      audioSource.volume = Mathf.Lerp(initialVolume, 0, timeElapsed / fadeTime);
      newAudio.volume = Mathf.Lerp(0, volume, timeElapsed / fadeTime);
      timeElapsed += Time.deltaTime;
      yield return null;
    }
    newAudio.volume = volume;
    Destroy(audioSource);
  }
}
