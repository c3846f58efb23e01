using UnityEngine;

/// <summary>
/// Plays the BGM at the saved volume, kept across scene loads.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public AudioClip[] BGM;
    private AudioSource BgmSource;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
        BgmSource = this.gameObject.AddComponent<AudioSource>();
    }

    public void PlayBGM(int index, bool loop)
    {
        BgmSource.clip = BGM[index];
        BgmSource.loop = loop;
        BgmSource.volume = PlayerPrefs.GetFloat("AudioVolume", 1);
        BgmSource.Play();
    }

    /// <summary>
    /// Flips the volume between 1 and 0, saves it and applies it to the BGM.
    /// </summary>
    public float SwitchVolume()
    {
        float volume = PlayerPrefs.GetFloat("AudioVolume", 1) == 1 ? 0 : 1;
        PlayerPrefs.SetFloat("AudioVolume", volume);
        BgmSource.volume = volume;
        return volume;
    }
}
