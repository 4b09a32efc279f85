/*
 * Turns on exactly one child of the LEVELS object, chosen from the level saved for the current
 * unlocked world, and turns off the rest. Escape leaves for the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class LevelLoader : MonoBehaviour
{
    GameObject LEVELS;
    public int LevelToLoad= 1;
    // Use this for initialization
    void Start()
    {
        LEVELS = GameObject.Find("LEVELS");
        LoadAppropriateLevel();

    }
    void LoadAppropriateLevel()
    {
        if(ObscuredPrefs.HasKey("World"+ PrefsManager.Instance.GetUnlockedWorlds().ToString() + "Level"))
        {
            LevelToLoad = ObscuredPrefs.GetInt("World" + PrefsManager.Instance.GetUnlockedWorlds().ToString() + "Level");
            // A saved level beyond the number of children falls back to level 1; e.g. 7 with 5
            // children loads level 1.
            if(LevelToLoad > LEVELS.transform.childCount)
            {
                LevelToLoad = 1;
            }
        }
        for (int i =0;i < LEVELS.transform.childCount; i++)
        {
            // Levels are numbered from 1, so level 3 activates child index 2.
            if (i + 1 == LevelToLoad)
            {
                LEVELS.transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                LEVELS.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
            // Time scale is reset so the menu does not inherit a paused clock.
            Time.timeScale = 1;
            LoadingScreenManager.LoadScene(2);
        }
    }
}
