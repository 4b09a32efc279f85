using UnityEngine;

/// <summary>
/// Rides the player forward at PlayerSpeed. Space on the gameplay screen, with the player on the
/// ground, scores a jump and lifts the player, who falls back to the height he left.
/// </summary>
public class NinjaMovementScript : MonoBehaviour {

	public static NinjaMovementScript Instance;

	public GameObject Skater_Boy, Skater_Girl;
	public float PlayerSpeed;
	[SerializeField]
	private float jumpSpeed = 10f, gravity = 30f;

	private bool isGrounded = true;
	private float groundHeight, verticalSpeed;

	void Awake () {
		Instance = this;
	}

	void Update () {
		Vector3 pos = transform.position;
		pos.x += PlayerSpeed * Time.deltaTime;
		if (isGrounded && Input.GetKeyDown (KeyCode.Space) && GameEvents.Instance.CurrentScreen == (int)GameEvents.CurScreen.Gameplay) {
			ScoreManager.Instance.score_Jump ();
			isGrounded = false;
			groundHeight = pos.y;
			verticalSpeed = jumpSpeed;
		}
		if (!isGrounded) {
			verticalSpeed -= gravity * Time.deltaTime;
			pos.y += verticalSpeed * Time.deltaTime;
			if (pos.y <= groundHeight) {
				pos.y = groundHeight;
				isGrounded = true;
			}
		}
		transform.position = pos;
	}
}
