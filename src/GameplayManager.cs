/*
 * Runs the in-game overlays: pause, game over and level complete each fade out the HUD, fade in a
 * half-transparent fader, scale their panel up, and stop time through SetUnityTime once the 0.3 s
 * tweens finish. Every transition is gated on GameEvents.Instance.CurrentScreen, which each method
 * switches before animating. Resume undoes pause and restarts time; retry, next level and menu
 * restore the time scale, reset scores and load a scene. Level completion also reports progress to
 * InAppData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameplayManager : MonoBehaviour {

	[HideInInspector]
	public int OrbsCollected;
	[HideInInspector]
	public int PeasantsSaved;

	public GameObject PauseFader, PauseScreen;
	public GameObject GameoverFader, GameoverScreen;
	public GameObject LevelCompleteFader, LevelCompleteScreen;
	public GameObject[] GameplayScreenElements;

	private Color TheColor;
	private Image TheImage;

	// Event Referencing

	// Singleton Pattern
	private static GameplayManager instance;
	public static GameplayManager Instance{
		get
		{
			return instance;
		}
	}

	// Pause Panel
	[Header("Pause Panel Texts")]
	public Text PPLevelNo;
	public Text PPCurrentScore, PPBestScore;

	// Level Complete Panel
	[Header("Level Complete Panel Texts")]
	public Text GPLevelNo;
	public Text GPCurrentScore, GPBestScore;
	public GameObject GPBestScore_Badge;
	public GameObject[] GP_Medal;

	// Game Over Panel
	[Header("Game Over Panel Texts")]
	public Text GOLevelNo;
	public Text GOBestScore;
	public GameObject[] GO_Medals;

	// Gameplay Screen HUD
	[Header("Gameplay HUD Texts")]
	public Text GMPCurrentScore;
	public Text GMPTries;
	[HideInInspector]
	public int NoOfTries = 5;


	// Use this for initialization
	void Awake () {
		
		instance = this;

	}

	void Start(){

		AudioManager.Instance.play_GameBGM ();
	}

	public void OnClickPause(){
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Pause;
			GameplayFadeOut ();

			TheImage = PauseFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.color = TheColor;

			PauseScreen.transform.localScale = new Vector3 (0, 0, 1);

			PauseFader.SetActive (true);
			PauseScreen.SetActive (true);

			TheColor.a = 0.5f;
			TheImage.DOColor (TheColor, 0.3f);

			PauseScreen.transform.DOScale (new Vector3 (1, 1, 1), 0.3f);

			// Time stops only after 0.3 s so the fade and scale-up can finish; DOTween follows
			// scaled time by default, so pausing at once would freeze them.
			StartCoroutine ("SetUnityTime", 0);
		}
	}

	public void OnClickResume(){
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Pause) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
			// Cancels a pending SetUnityTime so that a quick resume within 0.3 s is not followed
			// by time stopping, then sets timeScale back to 1 directly.
			StopCoroutine ("SetUnityTime");
			Time.timeScale = 1;
			GameplayFadeIn ();

			TheImage = PauseFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;

			PauseScreen.transform.DOScale (new Vector3 (0, 0, 1), 0.3f);
			TheImage.DOColor (TheColor, 0.3f);
			StartCoroutine ("DisableComponent", PauseFader);
			StartCoroutine ("DisableComponent", PauseScreen);
		}
	}

	void GameplayFadeOut () {
		foreach (GameObject go in GameplayScreenElements) {
			TheImage = go.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.DOColor (TheColor, 0.3f);
		}
	}

	void GameplayFadeIn () {
		foreach (GameObject go in GameplayScreenElements) {
			TheImage = go.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 1f;
			TheImage.DOColor (TheColor, 0.3f);
		}
	}

	public void Gameover(){
		// Runs only from live gameplay, so a second call after failure does nothing.
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay) {
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelFailure;
			AudioManager.Instance.PlayGameover ();
			GameplayFadeOut ();

			TheImage = GameoverFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.color = TheColor;

			GameoverScreen.transform.localScale = new Vector3 (0, 0, 1);

			GameoverFader.SetActive (true);
			GameoverScreen.SetActive (true);

			TheColor.a = 0.5f;
			TheImage.DOColor (TheColor, 0.3f);

			GameoverScreen.transform.DOScale (new Vector3 (1, 1, 1), 0.3f);

			StartCoroutine ("SetUnityTime", 0);
		}
	}

	public void LevelCompleted(){
		// Also admitted when already in LevelCompletion, so a repeat call runs the whole
		// completion sequence again.
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay || GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.LevelCompletion) {
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelCompletion;

			// Reads the current level index from the ObscuredPrefs key for the unlocked world,
			// e.g. World1Level, and passes it to InAppData, which keeps it only if it beats the
			// stored progress.
			InAppData.Instance.SetLevelCompleted (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("World"+PrefsManager.Instance.GetUnlockedWorlds().ToString()+"Level"));

			AudioManager.Instance.PlayLevelComplete ();
			GameplayFadeOut ();

			TheImage = LevelCompleteFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.color = TheColor;

			LevelCompleteScreen.transform.localScale = new Vector3 (0, 0, 1);

			LevelCompleteFader.SetActive (true);
			LevelCompleteScreen.SetActive (true);

			TheColor.a = 0.5f;
			TheImage.DOColor (TheColor, 0.3f);

			LevelCompleteScreen.transform.DOScale (new Vector3 (1, 1, 1), 0.3f);

			StartCoroutine ("SetUnityTime", 0);
		}
	}

	/// <summary>
	/// Waits 0.3 s of scaled time, then sets Time.timeScale to i; every caller here passes 0.
	/// </summary>
	IEnumerator SetUnityTime(float i){
		yield return new WaitForSeconds (0.3f);
		Time.timeScale = i;
		StopCoroutine ("SetUnityTime");
	}

	IEnumerator DisableComponent(GameObject go){
		yield return new WaitForSeconds (0.3f);
		go.SetActive (false);
	}

	public void OnClickRetry()
	{
		// Time.timeScale is global and persists across scene loads, so it is restored to 1 before
		// the active scene is reloaded by build index.
		Time.timeScale = 1;
		AudioManager.Instance.PlayButton ();
		ScoreManager.Instance.ResetScores ();
		GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
		Debug.Log ("Gameplay Screen: " + GameEvents.Instance.CurrentScreen);
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}

	public void OnClickNextLevel()
	{
		Time.timeScale = 1;
		AudioManager.Instance.PlayButton ();

		GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;

		// The level index advances only while it is below 10; at 10 it stays the same and scene 3
		// is loaded with that value.
		if (CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("World"+PrefsManager.Instance.GetUnlockedWorlds().ToString()+"Level") < 10) {
			PrefsManager.Instance.SetUnlockedLevels (PrefsManager.Instance.GetUnlockedWorlds (), PrefsManager.Instance.GetUnlockedLevels (1) + 1);
		}

		ScoreManager.Instance.ResetScores ();
		LoadingScreenManager.LoadScene (3);
	}

	public void OnClickMenu()
	{
		Time.timeScale = 1;
		AudioManager.Instance.PlayButton ();
		GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
		ScoreManager.Instance.ResetScores ();
		LoadingScreenManager.LoadScene (2);
	}


}
