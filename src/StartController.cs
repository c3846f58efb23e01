/*
 * Sets up the title screen. It fixes the frame rate, picks the audio button's sprite from the
 * saved volume and wires the button to toggle volume through AudioManager. It also starts
 * background music and shows a footer banner and an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;


public class StartController : MonoBehaviour
{
    public Sprite[] AudioSprite;
    public GameObject BtnAudio;
    public Sprite[] AppSprite;
    public GameObject[] BtnApp;
    private float AudioVolume;
    
    // Use this for initialization
    void Awake () 
    {
        Application.targetFrameRate = Common.COMMON.FRAME_RATE;
    }

    void Start()
    {
        AudioVolume = PlayerPrefs.GetFloat("AudioVolume",1);
        // Only saved volumes of exactly 1 or 0 set a sprite, so any other value leaves the
        // button's default image.
        if(AudioVolume == 1)
        {
            BtnAudio.GetComponent<Image>().sprite = AudioSprite[0];
        }
        if(AudioVolume == 0)
        {
            BtnAudio.GetComponent<Image>().sprite = AudioSprite[1];
        }
        // The volume that SwitchVolume returns goes to OnSE, so the sprite follows the new state.
        BtnAudio.GetComponent<Button>().onClick.AddListener(() => OnSE(Singleton<AudioManager>.Instance.SwitchVolume()));
        Singleton<AudioManager>.Instance.PlayBGM(0, false);
        // 純正広告の表示
        Singleton<AdMobManager>.Instance.ShowBanner(AdMobManager.BannerType.FOOTER);
        Singleton<AdMobManager>.Instance.ShowInterstitial();
    }
	
	// Update is called once per frame
	void Update () 
    {
		
	}

    private void OnSE(float volume)
    {
       // Unlike Start, any volume other than exactly 1 shows AudioSprite[1].
       if(volume == 1)
       {
            BtnAudio.GetComponent<Image>().sprite = AudioSprite[0];
       } 
       else
       {
            BtnAudio.GetComponent<Image>().sprite = AudioSprite[1];
       }
    }
}
