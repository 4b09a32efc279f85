/*
 * Persistent screen-state holder: it caps the frame rate at 60, survives scene loads, starts
 * CurrentScreen at Menu and loads scene index 2 one second later.
 */
using UnityEngine;

public class GameEvents : MonoBehaviour {

	[HideInInspector]
	public enum CurScreen {Menu, LevelSelection, Gameplay, Pause, LevelFailure, LevelCompletion, Settings, Quit};
	private AudioSource BackgroundMusic;
	[HideInInspector]
	public int CurrentScreen;

	// Event Referencing

	// Singleton Pattern
	private static GameEvents instance;
	public static GameEvents Instance{
		get
		{
			return instance;
		}
	}

	// Use this for initialization
	void Awake () {

		Application.targetFrameRate = 60;
		DontDestroyOnLoad (transform.gameObject);

		instance = this;
		CurrentScreen = (int)GameEvents.CurScreen.Menu;

		Invoke ("LoadMainScene", 1f);
	}

	void LoadMainScene()
	{
		LoadingScreenManager.LoadScene (2);
	}

}
