using UnityEngine;

/// <summary>
/// Holds the chosen stage and the play count across scene loads.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public int StageNum;
    public int PlayCnt;

    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        IOSLocalNotification.RegisterNotificationSettings();
    }

    /// <summary>
    /// Leaving the app schedules a reminder one day ahead; coming back cancels it and clears the badge.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            IOSLocalNotification.SetNotification("ステージが待っています！", Common.TIME.NOTIFICATION);
        }
        else
        {
            IOSLocalNotification.CancelAllNotifications();
            IOSLocalNotification.CleanIconBadge();
        }
    }

    public void AddPlayCount()
    {
        PlayCnt++;
    }

    public void ResetPlayCount()
    {
        PlayCnt = 0;
    }

    /// <summary>
    /// The PlayerPrefs key of the best position on the current stage.
    /// </summary>
    public string BestKey()
    {
        return "BestPos" + StageNum.ToString();
    }
}
