using UnityEngine;

/// <summary>
/// Remembers where the player starts the level and brings him back there after a fall, at the
/// cost of one try.
/// </summary>
public class CheckpointManager : MonoBehaviour {

	public static CheckpointManager Instance;

	private Vector3 checkpoint;

	void Awake () {
		Instance = this;
	}

	void Start () {
		checkpoint = NinjaMovementScript.Instance.transform.position;
	}

	public void RespawnPlayer () {
		NinjaMovementScript.Instance.transform.position = checkpoint;
		GameplayManager.Instance.NoOfTries--;
		GameplayManager.Instance.GMPTries.text = "Tries: " + GameplayManager.Instance.NoOfTries.ToString ();
	}
}
