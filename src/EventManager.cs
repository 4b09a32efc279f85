/*
 * Drives the main menu scene: it restores the sound and music toggles from PlayerPrefs, hides lock
 * sprites for reached levels, slides between world panels, and opens or closes the quit, settings
 * and level-selection screens. Each click handler first checks GameEvents.Instance.CurrentScreen
 * and switches it before animating, so that shared screen state decides which handlers respond.
 * Opening and closing use DOTween fades and scales lasting 0.3 s, and DisableComponent deactivates
 * objects after the same delay, once their tween has ended. Loading a level records the choice
 * with PrefsManager and resets scores before handing off to LoadingScreenManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EventManager : MonoBehaviour {

	public GameObject MainScreen;
	public GameObject LevelSelectionScreen;
	public GameObject[] MenuElements;
	public GameObject[] LevelSelectionElements;
	public GameObject SettingsFader, SettingsScreen;
	public GameObject QuitFader, QuitScreen;
	/// <summary>
	/// Lock overlays by index; the overlay at index i is hidden when i is at most LevelCompleted.
	/// </summary>
	public GameObject[] LockedSprites;

	private Color TheColor;
	private Image TheImage;

	private bool IsInsideUpgradeSystem;
	private bool IsInsideGoldBarShop;

	public GameObject[] SoundToggle;
	public GameObject[] MusicToggle;

	/// <summary>
	/// Index into WorldLevels of the panel now shown; NextWorld and PreviousWorld keep it in step
	/// with the active panel.
	/// </summary>
	private int CurrentWorld;
	public RectTransform[] WorldLevels;

	enum CurWorld {One, Two, Three, Four, Five, Six};


	// Event Referencing
	// Singleton Pattern
	private static EventManager instance;
	public static EventManager Instance{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Completed-level count, read once in Awake from InAppData with its stored offset already
	/// removed; it decides both the lock sprites and which levels OnClickLoadLevel accepts.
	/// </summary>
	private int LevelCompleted;

	// Use this for initialization
	void Awake () {

		instance = this;

		LevelCompleted = InAppData.Instance.GetLevelCompleted ();

		// Must run after LevelCompleted is read, since it hides sprites by comparing their indices
		// against it.
		VisualFeedbackLevelLocked ();

		CurrentWorld = 0;

		// Sound Manager
		if (PlayerPrefs.HasKey ("Music") && PlayerPrefs.HasKey ("Music")) {
			AudioManager.Instance.IsMusic = PlayerPrefs.GetInt ("Music");
			AudioManager.Instance.IsSound = PlayerPrefs.GetInt ("Sound");
		}
		else
		{
			AudioManager.Instance.IsMusic = 1;
			AudioManager.Instance.IsSound = 1;
			PlayerPrefs.SetInt ("Music", AudioManager.Instance.IsMusic);
			PlayerPrefs.SetInt ("Sound", AudioManager.Instance.IsSound);
		}

		// Each toggle array needs two entries indexed by the 0/1 state: the entry matching the
		// state is shown and the other hidden, e.g. IsSound 0 shows SoundToggle[0] and hides
		// SoundToggle[1]. A stored value other than 0 or 1 would index out of range.
		SoundToggle [AudioManager.Instance.IsSound].SetActive (true);
		SoundToggle [AudioManager.Instance.IsSound == 0 ? 1 : 0].SetActive (false);

		MusicToggle [AudioManager.Instance.IsMusic].SetActive (true);
		MusicToggle [AudioManager.Instance.IsMusic == 0 ? 1 : 0].SetActive (false);

		IsInsideUpgradeSystem = true;
		IsInsideGoldBarShop = false;
	}

	void Start(){


		AudioManager.Instance.play_MenuBGM ();
	}

	public void ToggleSound(){

		// Flips between 0 and 1, refreshes the two toggle images the same way as Awake, then saves
		// the value so the choice persists.
		AudioManager.Instance.IsSound = AudioManager.Instance.IsSound == 0 ? 1 : 0;

		SoundToggle [AudioManager.Instance.IsSound].SetActive (true);
		SoundToggle [AudioManager.Instance.IsSound == 0 ? 1 : 0].SetActive (false);

		PlayerPrefs.SetInt ("Sound", AudioManager.Instance.IsSound);
	}

	public void ToggleMusic(){

		AudioManager.Instance.IsMusic = AudioManager.Instance.IsMusic == 0 ? 1 : 0;

		MusicToggle [AudioManager.Instance.IsMusic].SetActive (true);
		MusicToggle [AudioManager.Instance.IsMusic == 0 ? 1 : 0].SetActive (false);

		PlayerPrefs.SetInt ("Music", AudioManager.Instance.IsMusic);
	}

	public void NextWorld(){

		// Acts only while CurrentWorld is 0, so it can only move to panel 1; at any higher index
		// the call does nothing.
		if (CurrentWorld < 1) {
			AudioManager.Instance.PlayButton ();
			// The current panel slides left off screen while the next is placed 950 units to the
			// right, activated and slid to the centre, both over 0.3 s.
			WorldLevels [CurrentWorld].DOLocalMoveX (-950, 0.3f);
			WorldLevels [CurrentWorld+1].localPosition = new Vector3 (950, 0, 0);
			WorldLevels [CurrentWorld+1].gameObject.SetActive (true);
			WorldLevels [CurrentWorld+1].DOLocalMoveX (0, 0.3f);
			// Deactivates the outgoing panel after 0.3 s, once its slide has finished;
			// CurrentWorld still names that panel here because it is updated only afterwards.
			StartCoroutine ("DisableComponent", WorldLevels [CurrentWorld].gameObject);

			switch(CurrentWorld)
			{
			case 0:
				CurrentWorld = 1;
				break;
			case 1:
				CurrentWorld = 2;
				break;
			case 2:
				CurrentWorld = 3;
				break;
			case 3:
				CurrentWorld = 4;
				break;
			case 4:
				CurrentWorld = 5;
				break;
			}
		}
	}

	public void PreviousWorld(){

		// Mirror of NextWorld: the current panel slides right, the previous one enters from -950,
		// then CurrentWorld drops by one, e.g. 1 becomes 0. Nothing happens on panel 0.
		if (CurrentWorld > 0) {
			AudioManager.Instance.PlayButton ();
			WorldLevels [CurrentWorld].DOLocalMoveX (950, 0.3f);
			WorldLevels [CurrentWorld-1].localPosition = new Vector3 (-950, 0, 0);
			WorldLevels [CurrentWorld-1].gameObject.SetActive (true);
			WorldLevels [CurrentWorld-1].DOLocalMoveX (0, 0.3f);
			StartCoroutine ("DisableComponent", WorldLevels [CurrentWorld].gameObject);
			switch (CurrentWorld) {
			case 1:
				CurrentWorld = 0;
				break;
			case 2:
				CurrentWorld = 1;
				break;
			case 3:
				CurrentWorld = 2;
				break;
			case 4:
				CurrentWorld = 3;
				break;
			case 5:
				CurrentWorld = 4;
				break;
			}
		}
	}

	void VisualFeedbackLevelLocked()
	{
		// Hides overlays from index 0 up to LevelCompleted and stops at the first higher index,
		// e.g. LevelCompleted 2 hides indices 0, 1 and 2 and leaves the rest visible.
		for (int i = 0; i < LockedSprites.Length; i++) {
			if (i <= LevelCompleted) {
				LockedSprites [i].SetActive (false);
			} else {
				break;
			}
		}
	}

	public void OnClickQuit()
	{
		// Ignored unless the menu is showing; switching CurrentScreen to Quit at once means repeat
		// clicks during the animation do nothing.
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Menu) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Quit;
			MenuFadeOut ();

			// The fader starts fully transparent and the dialog at zero scale before activation,
			// so nothing flashes at full size before the fade to 0.5 alpha and the 0-to-1 scale-up
			// run.
			TheImage = QuitFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.color = TheColor;

			QuitScreen.transform.localScale = new Vector3 (0, 0, 1);

			QuitFader.SetActive (true);
			QuitScreen.SetActive (true);

			TheColor.a = 0.5f;
			TheImage.DOColor (TheColor, 0.3f);

			QuitScreen.transform.DOScale (new Vector3 (1, 1, 1), 0.3f);

		}
	}

	public void OnClickSettings()
	{
		// Same opening sequence as OnClickQuit, applied to the settings dialog.
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Menu) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Settings;
			MenuFadeOut ();

			TheImage = SettingsFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.color = TheColor;

			SettingsScreen.transform.localScale = new Vector3 (0, 0, 1);

			SettingsFader.SetActive (true);
			SettingsScreen.SetActive (true);

			TheColor.a = 0.5f;
			TheImage.DOColor (TheColor, 0.3f);

			SettingsScreen.transform.DOScale (new Vector3 (1, 1, 1), 0.3f);

		}
	}
	public void OnClickQuitYes()
	{
		AudioManager.Instance.PlayButton ();
		Application.Quit ();
	}

	public void OnClickQuitNo()
	{
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Quit) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
			MenuFadeIn ();

			TheImage = QuitFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;

			// Shrinks and fades together; the objects stay active until DisableComponent turns
			// them off after the 0.3 s tweens.
			QuitScreen.transform.DOScale (new Vector3 (0, 0, 1), 0.3f);
			TheImage.DOColor (TheColor, 0.3f);
			StartCoroutine ("DisableComponent", QuitFader);
			StartCoroutine ("DisableComponent", QuitScreen);

		}
	}

	public void OnClickSettingsCross()
	{
		// Reverse of OnClickSettings, using the same closing sequence as OnClickQuitNo.
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Settings) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
			MenuFadeIn ();

			TheImage = SettingsFader.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;

			SettingsScreen.transform.DOScale (new Vector3 (0, 0, 1), 0.3f);
			TheImage.DOColor (TheColor, 0.3f);
			StartCoroutine ("DisableComponent", SettingsFader);
			StartCoroutine ("DisableComponent", SettingsScreen);

		}
	}

	public void OnClickMenuPlay()
	{
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Menu) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.LevelSelection;
			// Each element is made transparent, then faded to full alpha; Color is a struct, so
			// reusing the TheColor field does not alter tweens that have already started.
			foreach (GameObject go in LevelSelectionElements) {
				TheImage = go.transform.GetComponent<Image> ();
				TheColor = TheImage.color;
				TheColor.a = 0f;
				TheImage.color = TheColor;

				TheColor.a = 1f;
				TheImage.DOColor (TheColor, 0.3f);
			}
			TheImage = LevelSelectionScreen.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.color = TheColor;
			LevelSelectionScreen.SetActive (true);

			TheColor.a = 1f;
			TheImage.DOColor (TheColor, 0.3f);
		}
	}

	public void OnClickLevelSelectionMenu()
	{
		if (GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.LevelSelection) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Menu;
			// Fades the elements and the screen to transparent, but only LevelSelectionScreen is
			// deactivated after 0.3 s.
			foreach (GameObject go in LevelSelectionElements) {
				TheImage = go.transform.GetComponent<Image> ();
				TheColor = TheImage.color;
				TheColor.a = 0f;
				TheImage.DOColor (TheColor, 0.3f);
			}
			TheImage = LevelSelectionScreen.transform.GetComponent<Image>();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.DOColor (TheColor, 0.3f);
			StartCoroutine ("DisableComponent", LevelSelectionScreen);
		}
	}

	/// <summary>
	/// Waits the 0.3 s shared by every tween here, then deactivates the object, so it vanishes only
	/// after its fade or slide finishes.
	/// </summary>
	IEnumerator DisableComponent(GameObject go){
		yield return new WaitForSeconds (0.3f);
		go.SetActive (false);
	}

	/// <summary>
	/// Fades every MenuElements image to alpha 0 without deactivating it; MenuFadeIn tweens the
	/// same images back to 1. Each element needs an Image component.
	/// </summary>
	void MenuFadeOut () {
		foreach (GameObject go in MenuElements) {
			TheImage = go.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 0f;
			TheImage.DOColor (TheColor, 0.3f);
		}
	}


	void MenuFadeIn () {
		foreach (GameObject go in MenuElements) {
			TheImage = go.transform.GetComponent<Image> ();
			TheColor = TheImage.color;
			TheColor.a = 1f;
			TheImage.DOColor (TheColor, 0.3f);
		}
	}

	public void OnClickLoadLevel(int LevelNumber)
	{
		// Accepts levels up to one past the completed count, e.g. LevelCompleted 2 allows
		// LevelNumber 1 to 3; higher numbers are ignored.
		if (LevelNumber <= LevelCompleted+1) {
			AudioManager.Instance.PlayButton ();
			GameEvents.Instance.CurrentScreen = (int)GameEvents.CurScreen.Gameplay;
			// Records the chosen level under world 1 through PrefsManager and clears scores before
			// loading scene index 3.
			PrefsManager.Instance.SetUnlockedLevels (1, LevelNumber);
			ScoreManager.Instance.ResetScores ();
			LoadingScreenManager.LoadScene (3);
		}
	}
}
