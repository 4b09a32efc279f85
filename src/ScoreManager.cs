/*
 * Tracks jump and rail-slide points for the current run and, while on the gameplay screen in build
 * scene 3, rewrites GameplayManager's level, score and best-score labels every frame. On level
 * completion it adds up the total, picks one to three medals, raises the stored star count and
 * best score for the level when beaten, and opens the completion popup two seconds later. The
 * object survives scene loads, and its Instance is reassigned by each new Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;


public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance;
    private int jumpScore, railSlideScore, totalScore;
    [SerializeField]
    private int score_on_jump = 10;
    [SerializeField]
    private int score_on_railSlide = 20;
    private GameObject ScorePopup_PREFAB;

    public bool isGameOver ;

    void Awake()
    {
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // Kept across scene loads.
        DontDestroyOnLoad(transform.gameObject);
        ScorePopup_PREFAB = Resources.Load("ScorePopup") as GameObject;
        ResetScores();
      // Best-score labels are filled only for the gameplay screen in scene 3.
      if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay)
        {
            if (SceneManager.GetActiveScene().buildIndex == 3)
            {
                string bestScore = "Best Score: " + ObscuredPrefs.GetInt(FindAppropriateLevelScores());
                GameplayManager.Instance.GPBestScore.text = bestScore;
                GameplayManager.Instance.PPBestScore.text = bestScore;
            }
           
        }
        
    }

	// Update is called once per frame
    void Update()
    {
        
        if(GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay)
        {
            if(SceneManager.GetActiveScene().buildIndex == 3)
            {
                TrackStats();
            }
        }
    }
    void TrackStats()
    {
        // The level shown is always world 1's unlocked level.
        string level = "Level # " + PrefsManager.Instance.GetUnlockedLevels(1).ToString();
        GameplayManager.Instance.GOLevelNo.text =
        GameplayManager.Instance.GPLevelNo.text =
        GameplayManager.Instance.PPLevelNo.text = level;
        // The current-score text is refreshed only on the gameplay screen, while the GMP score
        // label below updates on any screen.
        if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay)
        {
            string currentScore = "Current Score: " + (railSlideScore + jumpScore).ToString();
            GameplayManager.Instance.GPCurrentScore.text = GameplayManager.Instance.PPCurrentScore.text =  currentScore;
        }
        GameplayManager.Instance.GMPCurrentScore.text = "Score: " + (railSlideScore + jumpScore).ToString();
        string bestScore = "Best Score: " + ObscuredPrefs.GetInt(FindAppropriateLevelScores());
        GameplayManager.Instance.GPBestScore.text = GameplayManager.Instance.PPBestScore.text = bestScore;
    }
    public void ResetScores()
    {
        jumpScore =
       railSlideScore =
        totalScore = 0;
        isGameOver = false;
        Debug.Log("HIGHEST SCORE OF LEVEL " + PrefsManager.Instance.GetUnlockedLevels(1).ToString() + " OF WORLD " + PrefsManager.Instance.GetUnlockedWorlds() + " is: " + ObscuredPrefs.GetInt(FindAppropriateLevelScores()).ToString());
        // Only in scene 3 are tries reset to 5, the badge hidden and one medal shown; showing one
        // medal also stores at least one star for the level.
        if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            string bestScore = "Best Score: " + ObscuredPrefs.GetInt(FindAppropriateLevelScores());
            GameplayManager.Instance.GPBestScore.text = GameplayManager.Instance.PPBestScore.text = GameplayManager.Instance.GOBestScore.text = bestScore;
            GameplayManager.Instance.NoOfTries = 5;
            GameplayManager.Instance.GMPCurrentScore.text = "Score: " + (jumpScore + railSlideScore).ToString();
            GameplayManager.Instance.GMPTries.text = "Tries: " + GameplayManager.Instance.NoOfTries.ToString();
            GameplayManager.Instance.GPBestScore_Badge.SetActive(false);
            enableMedals(1);
            Debug.Log("TRIES CALLED ==" + GameplayManager.Instance.NoOfTries.ToString());
        }
    }

    public void score_Jump()
    {
        jumpScore += score_on_jump;
    }
    public void score_RailSlide()
    {
        railSlideScore += score_on_railSlide;
        ShowScorePopup(score_on_railSlide);
    }
    public void CalculateScore()
    {
        totalScore = jumpScore + railSlideScore;
        determineMedals();
        // The screen switches to LevelCompletion before CalculateBestScore calls TrackStats, so
        // the gameplay-only score labels are not refreshed there.
        GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelCompletion;
        CalculateBestScore();
        Invoke("ShowGameOverPopup", 2.0f);
    }

    void determineMedals()
    {
        // A total up to 200 gives one medal, 201 to 300 gives two and above 300 gives three; e.g.
        // 260 gives two.
        if (totalScore > 125 && totalScore <= 200)
        {
            enableMedals(1);
        }
        else if (totalScore > 200 && totalScore <= 300)
        {
            enableMedals(2);
        }
        else if (totalScore > 300)
        {
            enableMedals(3);
        }
        else
        {
            enableMedals(1);
        }
    }
    void enableMedals(int medals)
    {
        // One medal shows index 0 only, two show indices 0 and 1, three show every entry; any
        // other count changes nothing.
        for (int i = 0; i < GameplayManager.Instance.GP_Medal.Length; i++)
        {
            if (medals == 1) 
            {
                if (i == 0)
                {
                    GameplayManager.Instance.GP_Medal[i].SetActive(true);
                }
                else
                {
                    GameplayManager.Instance.GP_Medal[i].SetActive(false);
                }
            }
            else if(medals == 2)
            {
                if (i == 0 || i == 1)
                {
                    GameplayManager.Instance.GP_Medal[i].SetActive(true);
                }
                else
                {
                    GameplayManager.Instance.GP_Medal[i].SetActive(false);
                }
            }
            else if (medals == 3)
            {
                GameplayManager.Instance.GP_Medal[i].SetActive(true);
            }       
        }
        SaveMedalStats(medals);
    }
    void SaveMedalStats(int medals)
    {
        // Stars are only ever raised, never lowered: a level holding 3 stays at 3 after a
        // one-medal run.
        if (medals > PrefsManager.Instance.GetLevelStars(1, PrefsManager.Instance.GetUnlockedLevels(1)))
        {
            PrefsManager.Instance.SetUnlockedStars(1, PrefsManager.Instance.GetUnlockedLevels(1), medals);
        }
    }

    /// <summary>
    /// Shows a medal count on the game-over medals using the same pattern as enableMedals, without
    /// saving anything.
    /// </summary>
    public void ShowPublicMedals(int medals)
    {
        for (int i = 0; i < GameplayManager.Instance.GO_Medals.Length; i++)
        {
            if (medals == 1)
            {
                if (i == 0)
                {
                    GameplayManager.Instance.GO_Medals[i].SetActive(true);
                }
                else
                {
                    GameplayManager.Instance.GO_Medals[i].SetActive(false);
                }
            }
            else if (medals == 2)
            {
                if (i == 0 || i == 1)
                {
                    GameplayManager.Instance.GO_Medals[i].SetActive(true);
                }
                else
                {
                    GameplayManager.Instance.GO_Medals[i].SetActive(false);
                }
            }
            else if (medals == 3)
            {
                GameplayManager.Instance.GO_Medals[i].SetActive(true);
            }
        }
    }
   string FindAppropriateLevelScores()
    {
        // For example level 2 of world 1 gives the key Score_of_Level2_of_World1.
        string level = "Score_of_Level" +PrefsManager.Instance.GetUnlockedLevels(1).ToString() + "_of_World" + PrefsManager.Instance.GetUnlockedWorlds().ToString();
        ObscuredPrefs.GetInt(level);
        return level;
    }
    void CalculateBestScore()
    {
        // A total equal to the stored best does not count as a new best.
        if(totalScore > ObscuredPrefs.GetInt(FindAppropriateLevelScores()))
        {
            SaveScore();
        }
        TrackStats();
    }
    void SaveScore()
    {   
        ObscuredPrefs.SetInt(FindAppropriateLevelScores(), totalScore);
        // The best-score badge appears only when a new best is written.
        GameplayManager.Instance.GPBestScore_Badge.SetActive(true);
        TrackStats();

    }
    void ShowGameOverPopup()
    {
        GameplayManager.Instance.LevelCompleted();
    }
    void ShowScorePopup(int displayText)
    {
        Vector3 player_pos = GameObject.Find("NinjaPlayer").transform.position;
        // The popup appears 2 units right of and 2 above the object named NinjaPlayer, showing
        // e.g. "+20".
        player_pos = new Vector3(player_pos.x + 2.0f, player_pos.y + 2.0f, player_pos.z);
        GameObject popupObj = Instantiate(ScorePopup_PREFAB, player_pos, Quaternion.identity);
        popupObj.GetComponent<TextMesh>().text = "+" + displayText.ToString();
    }
    void CountAllMedals(int world)
    {
        for(int i =1;i < ObscuredPrefs.GetInt("LevelCompleted")-100;i++)
        {
            
        }
    }
    

}
