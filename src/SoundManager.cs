using UnityEngine;

/// <summary>
/// Plays the clips of the sound prefab: effects as one-shots, music looped on its own source.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    [SerializeField] private SoundPrefab soundPrefab;
    [SerializeField] private AudioSource sfxSource, musicSource;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySFX(SFX sfx, float volume = 1f)
    {
        sfxSource.PlayOneShot(soundPrefab.GetClip(sfx), volume);
    }

    public void PlayMusic(SFX music)
    {
        musicSource.clip = soundPrefab.GetClip(music);
        musicSource.loop = true;
        musicSource.Play();
    }

    public void SetVol(float volume)
    {
        musicSource.volume = volume;
    }

    /// <summary>
    /// Sets the music volume and returns the one it replaced.
    /// </summary>
    public float ChangeVolumn(float volume)
    {
        float old = musicSource.volume;
        musicSource.volume = volume;
        return old;
    }
}
