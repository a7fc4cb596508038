using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Static references to this scene's components, reached from other classes as Main.x and set in
/// Awake.
/// </summary>
public class Main : MonoBehaviour
{
    // Logical board field
    public static LogicalBoard lb = null;

    //Temporary fields OK
    public static VisualBoard vb;
    public static InputHandler input;
    public static GemSpawner spawner;
    public static ScoreManager score;
    public static Animator cameraAnim;
    public static AudioManager audioManager;
    public static bool isLoadSavedGame = false;

    //Functionality fields
    public static UiManager ui;
    public static GameObject uiCanvas;
    public static GameObject scoreCanvas;
    public static Camera orthoCam;
    public static Camera perspecCam;
    public static Ads ads;
    public static Data data;
    public static Setting setting;
    public static Recorder recorder;
	public static Statistic stat;

    public static int saveMeLeft;
    public static int star;

    public static bool isGameOver;

    public void Awake()
    {
        Application.targetFrameRate = 40;

        // lb must be assigned before vb receives it.
        lb = GetComponent<LogicalBoard>();

        vb = GetComponent<VisualBoard>();
        vb.AssignLogicalBoard(lb);

        input = GetComponent<InputHandler>();
        spawner = GetComponent<GemSpawner>();

        score = GetComponent<ScoreManager>();
        cameraAnim = GameObject.Find("OrthoCam").GetComponent<Animator>();
        audioManager = FindObjectOfType<AudioManager>();
        ui = GetComponent<UiManager>();
        uiCanvas = GameObject.Find("UiCanvas");
        scoreCanvas = GameObject.Find("ScoreCanvas");
        orthoCam = GameObject.Find("OrthoCam").GetComponent<Camera>();
        perspecCam = GameObject.Find("PerspecCam").GetComponent<Camera>();
        ads = GetComponent<Ads>();
        data = GetComponent<Data>();
        setting = GetComponent<Setting>();
        recorder = GetComponent<Recorder>();
        stat = GetComponent<Statistic>();

        data.CountSessions();

        stat.Parse(data.LoadStat()); //Load and Parse

        Localization.TranslateAll();
    }

    public void SpawnCustom()
    {
        lb.Spawn(1, 3, 2);
        lb.Spawn(2, 4, 2);
        lb.Spawn(3, 5, 2);
        lb.Spawn(3, 2, 2);
        lb.Spawn(4, 2, 2);
        lb.Spawn(5, 3, 2);
        lb.Spawn(2, 3, 1);
        lb.Spawn(3, 4, 1);
        lb.Spawn(4, 3, 1);

        spawner.Spawn();

        //Spawn Next
        spawner.Spawn();
        spawner.Spawn();
        spawner.Spawn();
    }

    public void Start()
    {
        isGameOver = false;

        setting.ApplySetting(data.LoadSetting());

        if (isLoadSavedGame)
        {
            // Input stays locked until RespawnAllWithDelay has placed every gem. It unlocks and
            // checks game over itself.
            input.Lock();

            Data.SavedGameData savedGame = data.LoadGame();
            // Read once: Play Again after this game starts a new one, as the save is gone by then.
            isLoadSavedGame = false;
            // Combo starts at 0, so Add passes the saved score through unchanged (s*(1+0)). It
            // also starts a combo of 1.
            score.Add(savedGame.score);
            saveMeLeft = savedGame.saveMeLeft;
            StartCoroutine(lb.RespawnAllWithDelay(savedGame.matrix, 0.05f));
        }
        else
        {
            score.score = 0; //In case play again
            saveMeLeft = 3;
            spawner.Spawn();
        }

        //Set Star TEXT and call after Star changed
        star = data.GetStar(); //Geting Star every time start Game!
        ui.UpdateStar(star);
        ui.ShowBest();

		// The how-to-play panel opens for the first 20 sessions.
		if (data.GetSessionsCount() <= 20)
		{
			FindObjectOfType<HowToPlayPanelToggler>().Toggle();
			GameObject.Find("HowToPlay").GetComponent<CustomToggle>().Check();
		}

    }

    public static void CheckGameOver()
    {
        // Only a full board ends the game. A rescue needs saveMeLeft above 0, with the rewarded
        // video offered first and the star rescue second.
        if (lb.GetEmpties().Count == 0) //Check for empty, if it is really empty: here
        {
            if (saveMeLeft > 0) //Check whether we can use saveMe
            {
                if (Ads.rewardBasedVideo.IsLoaded()) //Priority with video reward
                {
                    ui.ShowPanel("SaveMe");
                }
                else if (star > 0) //If unvailable, Use star saveMe
                {
                    ui.ShowPanel("SaveMeWithStar");
                }
                else //Game over
                {
                    GameOver();
                }
            }
            else //Really gameover
            {
                GameOver();
            }

            // Input is locked whichever panel is shown.
            input.Lock();
        }

    }

    public static void GameOver()
    {
        // ToGUI copies the score into the stats first, so the analytics carry this game's score.
        stat.ToGUI();

        data.SaveOrSendAnalytics();

        //Update best: only save local no worry
        int best = data.GetBest();

        // The best score is overwritten only when strictly beaten.
        if (score.score > best)
        {
            ui.ShowNewRecordBadge();
            data.SaveBest(score.score);
        }

        ui.ShowPanel("GameOver");

        //Unable to save after game over
        data.DeleteSavedGame();

        isGameOver = true;
    }

    public void Log(string s)
    {
        print(s);
    }
}
