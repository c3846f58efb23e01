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
}
