/*
 * Runs one stage. It works out the stage number, then wires the camera, canvases and UI. Each
 * frame it tracks the player's progress toward the clear flag, scrolls the camera and two
 * background images, and handles pausing. GameOver and GameClear set flags that freeze scrolling,
 * then show result panels and ads through AdMobManager, and GameManager's play count decides which
 * ad appears. Start relies on the objects that Awake found: MainCamera, Player, ClearFlag and
 * MainCanvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class StageControllerScript : MonoBehaviour
{
    private Camera MainCamera;
    private GameObject Player;
    private GameObject ClearFlag;
    private GameObject StageSlider;
    private GameObject PauseBg;
    private GameObject GameClearPanel;
    private GameObject GameOverPanel;
    private GameObject GameSkipPanel;
    private GameObject HowToPlayPanel;
    private GameObject RectangleADPanel;
    private GameObject[] Bg;
    private Button BtnPause;
    /// <summary>
    /// While any of ClearFlg, PauseFlg or OverFlg is set, Update stops moving the camera and
    /// backgrounds.
    /// </summary>
    private bool ClearFlg;
    private bool PauseFlg;
    private bool OverFlg;
    private int PlayStageNum;
    /// <summary>
    /// Progress runs from FromX to ToX, and InverseLerp maps the player's x between them onto 0 to
    /// 1.
    /// </summary>
    private float FromX;
    private float ToX;
    private float StageRate;
    private Text RateTxt;
    private Canvas BgCanvas;
    private Canvas MainCanvas;
    public GameObject BestFlagPrefab;
    private List<GameObject> StarList = new List<GameObject>();
    private Rigidbody2D Rb;
    private int SCREEN_W;

    void Awake()
    {
        Application.targetFrameRate = Common.COMMON.FRAME_RATE;
        // A StageNum of 0 is taken as unset, so the number is read from the active scene's name
        // instead.
        if(Singleton<GameManager>.Instance.StageNum == 0)
        {
            string name = SceneManager.GetActiveScene().name;
            // The number is parsed from the sixth character on. A 6-character name ending in 3
            // gives 3, and a longer name parses the sixth and seventh characters, so 12 there
            // gives 12. A name shorter than 6 leaves StageNum at 0, and a non-digit in those
            // places makes int.Parse throw.
            if (name.Length == 6)
            {
                Singleton<GameManager>.Instance.StageNum = int.Parse(name.Substring(5, 1));
            }
            if (name.Length > 6)
            {
                Singleton<GameManager>.Instance.StageNum = int.Parse(name.Substring(5, 2));
            }
            PlayStageNum = Singleton<GameManager>.Instance.StageNum;
        }
        else
        {
            PlayStageNum = Singleton<GameManager>.Instance.StageNum;
        }
        Debug.Log("現在のステージ番号:"+Singleton<GameManager>.Instance.StageNum);
        MainCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        // This only logs an error. At orthographic size 10 the view's half height is 10, so the
        // edge collider that Start places at y -10 matches the bottom of the view only at that
        // size.
        if(MainCamera.orthographicSize != 10)
        {
            Debug.LogError("カメラサイズが合っていません。10にしてください。");
        }
        Player = GameObject.FindWithTag("Player");
        ClearFlag = GameObject.FindWithTag("Clear");
        MainCanvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
        MainCanvas.worldCamera = MainCamera;
        BgCanvas = GameObject.Find("BgCanvas").GetComponent<Canvas>();
        BgCanvas.worldCamera = MainCamera;
        // The how-to-play panel appears only on stage 1.
        if(PlayStageNum == 1)
        {
            HowToPlayPanel = MainCanvas.transform.Find("HowToPlayPanel").gameObject;
            HowToPlayPanel.SetActive(true);
        }
        // Stages 1 to 32 cycle through the four colours. Stage 6 matches 4*1+2 and gets
        // BG_COLOR[1]. Any other stage number, including 0, keeps the camera's own colour.
        for (int i = 0; i < 8; i++)
        {
            if(Singleton<GameManager>.Instance.StageNum == 4 * i + 1)
            {
                MainCamera.backgroundColor = Common.STAGE.BG_COLOR[0];
            }
            else if(Singleton<GameManager>.Instance.StageNum == 4 * i + 2)
            {
                MainCamera.backgroundColor = Common.STAGE.BG_COLOR[1];
            }
            else if(Singleton<GameManager>.Instance.StageNum == 4 * i + 3)
            {
                MainCamera.backgroundColor = Common.STAGE.BG_COLOR[2];
            }
            else if(Singleton<GameManager>.Instance.StageNum == 4 * i + 4)
            {
                MainCamera.backgroundColor = Common.STAGE.BG_COLOR[3];
            }
        }
    }
    // Use this for initialization
    void Start ()
    {
        SCREEN_W = Screen.width;
		StageSlider = GameObject.Find("StageSlider");
        RateTxt = GameObject.Find("RateTxt").GetComponent<Text>();
        RateTxt.text = "0%/100%";
        GameObject camera = GameObject.FindWithTag("MainCamera");
        // Adds a horizontal edge from x -20 to 20 at y -10, local to the camera, so the edge moves
        // with the camera.
        EdgeCollider2D col = camera.AddComponent<EdgeCollider2D>();
        col.points = new Vector2[]
        {
            new Vector2(20, -10),
            new Vector2(-20, -10)
        };
        PauseBg = MainCanvas.transform.Find("PauseBg").gameObject;
        GameClearPanel = MainCanvas.transform.Find("GameClearPanel").gameObject;
        GameOverPanel = MainCanvas.transform.Find("GameOverPanel").gameObject;
        // RectangleADPanel is a child of GameOverPanel, so it is looked up there.
        RectangleADPanel = GameOverPanel.transform.Find("RectangleADPanel").gameObject;
        GameSkipPanel = MainCanvas.transform.Find("GameSkipPanel").gameObject;
        BtnPause = GameObject.Find("BtnPause").GetComponent<Button>();
        BtnPause.onClick.AddListener(OnPause);
        Rb = Player.GetComponent<Rigidbody2D>();
        Bg = GameObject.FindGameObjectsWithTag("Bg");
        // Progress starts at x -4, the same x at which Update starts following the player, and
        // ends 1.1 left of the clear flag.
        FromX = -4;
        ToX = ClearFlag.transform.position.x -1.1f;

        //BestFlags
        float TempBestPos = PlayerPrefs.GetFloat(Singleton<GameManager>.Instance.BestKey(), 0);
        // A stored best position of 0 or less, including the default when nothing is saved, places
        // no marker. Otherwise the marker goes at the saved x and y -4.
        if(TempBestPos > 0)
        {
            Instantiate(BestFlagPrefab, new Vector3(TempBestPos, -4), Quaternion.identity);
        }
        // PlayCountの追加
        Singleton<GameManager>.Instance.AddPlayCount();
        Singleton<AdMobManager>.Instance.ShowBanner(AdMobManager.BannerType.FOOTER);
    }
	
	// Update is called once per frame
	void Update () 
    { 
        // Only full running speed counts as running. Below it, once past x -4, the pause button is
        // turned off.
        if(Rb.velocity.x >= Common.PLAYER.SPEED)
        {
            // Progress is recomputed only at full speed, so the slider and text keep their last
            // value when the player slows down. With player x 46 and ToX 96 the rate is 0.5 and
            // the text reads "50%/100%". InverseLerp clamps the rate to 0 to 1.
            StageRate = Mathf.InverseLerp(FromX, ToX, Player.transform.position.x);
            StageSlider.GetComponent<Slider>().value = StageRate;
            RateTxt.text = Mathf.RoundToInt(StageRate * 100).ToString() + "%/100%";
            if(Player.transform.position.x >= -4 && !PauseFlg && !ClearFlg && !OverFlg)
            {
                // The camera stays at y 0 and z -10 and leads the player by CAMERA_X.
                MainCamera.transform.position = new Vector3(Player.transform.position.x + Common.PLAYER.CAMERA_X, 0, -10);
                //背景移動
                Vector2 BgPos = Bg[0].GetComponent<Image>().rectTransform.localPosition;
                // Each image moves 10 units left per frame. Once it is at or left of -2040 it
                // first jumps to 3960, so -2040 becomes 3950 and the image cycles over a 6000-unit
                // span. At least two objects tagged Bg are needed, or the index throws.
                if(BgPos.x <= -2040)
                {
                    BgPos.x = 3960;
                }
                BgPos.x -= 10;
                Bg[0].GetComponent<Image>().rectTransform.localPosition = BgPos;  
                Vector2 BgPos2 = Bg[1].GetComponent<Image>().rectTransform.localPosition;
                if(BgPos2.x <= -2040)
                {
                    BgPos2.x = 3960;
                }
                BgPos2.x -= 10;
                Bg[1].GetComponent<Image>().rectTransform.localPosition = BgPos2;              
            }
        }
        else
        {
            if(Player.transform.position.x >= -4)
            {
                // This disables the Button component itself. Only the resume branch of OnPause
                // turns it back on.
                BtnPause.enabled = false;
            }
        }
    }

    /// <summary>
    /// Toggles pause by setting Time.timeScale to 0 or 1, which also freezes WaitForSeconds and
    /// physics. PauseFlg keeps Update from scrolling.
    /// </summary>
    private void OnPause()
    {
        if(!PauseFlg)
        {
            Time.timeScale = 0;
            PauseBg.SetActive(true);
            PauseFlg = true;
        }
        else
        {
            BtnPause.enabled = true;
            Time.timeScale = 1;
            PauseBg.SetActive(false);
            PauseFlg = false;
        }
    }

    /// <summary>
    /// Selects which result panel and ad GameOver shows.
    /// </summary>
    enum PanelType
    {
        RECTANGLE,
        TAP_RECTANGLE,
        ADDSTIR
    }

    private void GameOver()
    {
        OverFlg = true;
        // The divisible-by-4 check comes first. So a count of 12 gives ADDSTIR, 9 gives
        // TAP_RECTANGLE and 5 gives RECTANGLE, and a count of 0 also gives ADDSTIR.
        if(Singleton<GameManager>.Instance.PlayCnt % 4 == 0)
        {
            ShowPanel(PanelType.ADDSTIR);
        }
        else if(Singleton<GameManager>.Instance.PlayCnt % 3 == 0)
        {
            ShowPanel(PanelType.TAP_RECTANGLE);
        }
        else
        {
            ShowPanel(PanelType.RECTANGLE);
        }
    }

    private void ShowPanel(PanelType type)
    {
        // ADDSTIR skips the game-over panel and shows only GameSkipPanel.
        if(type == PanelType.RECTANGLE || type == PanelType.TAP_RECTANGLE)
        {
            Text StageRateTxt = GameOverPanel.transform.Find("StageRateTxt").gameObject.GetComponent<Text>();
            StageRateTxt.text = Mathf.RoundToInt(StageRate * 100).ToString() + "%";
            GameOverPanel.SetActive(true);
        }
        if(type == PanelType.RECTANGLE)
        {
            //四角ADの表示
            Singleton<AdMobManager>.Instance.ShowBanner(AdMobManager.BannerType.GAMEOVER_RECTANGLE);
            Singleton<AdMobManager>.Instance.HideBanner(AdMobManager.BannerType.FOOTER);
        }
        else if(type == PanelType.TAP_RECTANGLE)
        {
            //インタラクション
            StartCoroutine(DisplayTapRectangle());
        }
        else if(type == PanelType.ADDSTIR)
        {
            GameSkipPanel.SetActive(true);
        }
    }

    private IEnumerator DisplayTapRectangle()
    {
        // The buttons stay locked for TAP_ADD seconds before the ad panel and banner appear. The
        // wait is in scaled time, so it does not count down while the game is paused.
        var BtnGameOverBack = GameOverPanel.transform.Find("BtnGameOverBack").gameObject.GetComponent<Button>();
        var BtnRetry = GameOverPanel.transform.Find("BtnRetry").gameObject.GetComponent<Button>();
        BtnGameOverBack.interactable = false;
        BtnRetry.interactable = false;
        yield return new WaitForSeconds(Common.TIME.TAP_ADD);
        BtnGameOverBack.interactable = true;
        BtnRetry.interactable = true;
        RectangleADPanel.SetActive(true);
        //純正広告を表示
        Singleton<AdMobManager>.Instance.ShowBanner(AdMobManager.BannerType.TAP_RECTANGLE);
        Singleton<AdMobManager>.Instance.HideBanner(AdMobManager.BannerType.FOOTER);
    }

    private void GameClear()
    {
        ClearFlg = true;
        GameClearPanel.SetActive(true);
        // GameClearPanel must contain StageNumTxt and ClearStar with children Star1 to Star10,
        // because a missing child makes the gameObject access throw.
        Text StageNumTxt = GameClearPanel.transform.Find("StageNumTxt").gameObject.GetComponent<Text>();
        StageNumTxt.text = "Stage" + PlayStageNum.ToString();
        for (int i = 1; i <= 10; i++)
        {
            GameObject Star = GameClearPanel.transform.Find("ClearStar").Find("Star" + i.ToString()).gameObject;
            StarList.Add(Star);
        }
        // The first star's current world position becomes the centre of every burst.
        Vector2 StarFirstPos = StarList[0].transform.position;
        StartCoroutine(ColMoveStar(StarFirstPos));
        //純正ADの表示(CLEAR_RECTANGLE)
        Singleton<AdMobManager>.Instance.ShowBanner(AdMobManager.BannerType.CLEAR_RECTANGLE);
        //InterstitialADの表示
        Singleton<AdMobManager>.Instance.ShowInterstitial();
        // Resetting the play count restarts the ad cycle that GameOver uses.
        Singleton<GameManager>.Instance.ResetPlayCount();
    }

    /// <summary>
    /// Repeats the burst every 0.4 s for as long as this object runs the coroutine, so each burst's
    /// 0.3 s tweens finish before the next burst starts.
    /// </summary>
    private IEnumerator ColMoveStar(Vector2 pos)
    {
        while (true)
        {
            MoveStar(pos);
            yield return new WaitForSeconds(0.4f);
        }
    }

    /// <summary>
    /// Snaps each star back to the centre at scale 1, then tweens star i to 36*i degrees on a
    /// circle of radius 5, so the ten stars cover the full 360 degrees. Star 2, for example, heads
    /// to about (+1.55, +4.76) from the centre while it grows to scale 4 and turns to 180 degrees
    /// about z.
    /// </summary>
    private void MoveStar(Vector2 pos)
    {
        var r = 5f; //円軌道の半径
        var time = 0.3f;
        for (int i = 0; i < StarList.Count; i++)
        {
            StarList[i].transform.localScale = new Vector3(1, 1, 1);
            var angle = 36 * i;
            //初期位置をpos
            StarList[i].transform.position = pos;
            //アニメーション開始
            float x = pos.x + Mathf.Cos(angle * Mathf.PI / 180) * r;
            float y = pos.y + Mathf.Sin(angle * Mathf.PI / 180) * r;
            iTween.MoveTo(StarList[i], iTween.Hash("x", x, "y", y, "time", time));
            iTween.ScaleTo(StarList[i], iTween.Hash("x", 4, "y", 4, "time", time));
            iTween.RotateTo(StarList[i], iTween.Hash("z", 180, "islocal", true, "time", time));
        }
    }
}
