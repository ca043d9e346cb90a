/*
 * Plays the two coin sounds through one AudioSource, each after its delay in a coroutine on this
 * component, and silences or restores all audio through the listener's global volume.
 */
using System.Collections;
using UnityEngine;

public class Audio_Manager : MonoBehaviour {

    public enum Sound_Name { COIN_WIN, COIN_1 }

    [SerializeField] private AudioSource source;
    [Space(7)]
    [SerializeField] private AudioClip clip_COIN_WIN;
    [SerializeField] private AudioClip clip_COIN_1;

    /// <summary>
    /// Set in Awake, so callers need this object awake first.
    /// </summary>
    public static Audio_Manager instance;

    void Awake() {
        instance = this;
    }

    public void _Play(Sound_Name sound, float volume, float delay) {
        // Any sound but COIN_WIN plays clip_COIN_1.
        AudioClip clip = sound == Sound_Name.COIN_WIN ? clip_COIN_WIN : clip_COIN_1;
        StartCoroutine(IE_Play(clip, volume, delay));
    }

    IEnumerator IE_Play(AudioClip clip, float volume, float delay) {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(clip, volume);
    }

    public void Mute_GlobalAudio() {
        AudioListener.volume = 0f;
    }

    public void Resume_GlobalAudio() {
        AudioListener.volume = 1f;
    }
}
