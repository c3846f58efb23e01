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
