/*
 * Button handlers for the in-game menus: the pause and game-over panels are shown one at a time,
 * and restart, next level and main menu load scenes through LoadingScreenManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    [SerializeField]
    private GameObject panel_GamePaused;
    [SerializeField]
    private GameObject panel_GameOver;
    public static UIManager Instance;


    void Awake()
    {
        Instance = this;
    }

    public void Display_GamePaused_Panel()
    {
        // Each display method hides the other panel first, so at most one panel is visible.
        panel_GameOver.SetActive(false);
        panel_GamePaused.SetActive(true);
    }
    public void Display_GameOver_Panel()
    {
        panel_GamePaused.SetActive(false);
        panel_GameOver.SetActive(true);
    }
    public void Hide_GamePaused_Panel()
    {
        panel_GamePaused.SetActive(false);
        panel_GameOver.SetActive(false);
    }
    public void Restart_Level()
    {
        LoadingScreenManager.LoadScene(3);
    }
    public void Go_To_NextLevel()
    {
        // Progress is capped at level 10: level 9 becomes 10, and level 10 stays 10 and is
        // replayed.
        if(PrefsManager.Instance.GetUnlockedLevels(1) < 10)
        {
            PrefsManager.Instance.SetUnlockedLevels(1, PrefsManager.Instance.GetUnlockedLevels(1)+ 1);
        }
        // Scene 3 is reloaded either way, and it reads the updated level.
        LoadingScreenManager.LoadScene(3);
    }
    public void Go_To_MainMenu()
    {
        GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
        LoadingScreenManager.LoadScene(2);
    }
}
