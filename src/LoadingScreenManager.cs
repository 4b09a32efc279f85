using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every scene change of the game goes through here.
/// </summary>
public class LoadingScreenManager : MonoBehaviour {

	public static void LoadScene (int buildIndex) {
		SceneManager.LoadScene (buildIndex);
	}
}
