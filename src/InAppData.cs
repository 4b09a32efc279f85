/*
 * Keeps two values in ObscuredPrefs: progress, stored as completed levels plus 100, and the
 * remove-ads flag, stored as 51 for true and 50 for false. Start loads both and rewrites the
 * defaults when either key is missing, when the flag is neither 50 nor 51, or when progress falls
 * outside 100 to 130.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InAppData : MonoBehaviour {

	[HideInInspector]
	public int LevelCompleted;
	[HideInInspector]
	public bool RemoveAds;

	// Event Referencing
	// Singleton Pattern
	private static InAppData instance;
	public static InAppData Instance{
		get
		{
			return instance;
		}
	}

	void Start(){
		instance = this;
		if (ObscuredPrefs.HasKey ("RemoveAds") && ObscuredPrefs.HasKey ("LevelCompleted")) {
			LevelCompleted = ObscuredPrefs.GetInt ("LevelCompleted");
			RemoveAds = ObscuredPrefs.GetInt ("RemoveAds") == 51  ? true:false;
			// This is a security measure
			if (ObscuredPrefs.GetInt ("RemoveAds") != 50 && ObscuredPrefs.GetInt ("RemoveAds") != 51 || (LevelCompleted < 100 || LevelCompleted > 130)) {
				WriteDefaults ();
			}
		} else {
			WriteDefaults ();
		}
	}

	void WriteDefaults(){
		RemoveAds = false;
		LevelCompleted = 100;
		ObscuredPrefs.SetInt ("RemoveAds", 50);
		ObscuredPrefs.SetInt ("LevelCompleted", LevelCompleted);
	}

	public void SetLevelCompleted(int x){

		// Only ever raises progress: x of 4 over a stored 103 saves 104, while a lower or equal x
		// is ignored.
		if (x + 100 > LevelCompleted) {
			LevelCompleted = x + 100;
			ObscuredPrefs.SetInt ("LevelCompleted", LevelCompleted);
		}
	}

	public void SetRemoveAds(bool x){
		RemoveAds = x;
		ObscuredPrefs.SetInt ("RemoveAds", RemoveAds ? 51 : 50);
	}

	public int GetLevelCompleted(){
		return LevelCompleted - 100;
	}

	public bool GetRemoveAds(){
		return RemoveAds;
	}
}
