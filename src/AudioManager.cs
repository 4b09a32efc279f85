using UnityEngine;

/// <summary>
/// Lives on the persistent GameManager and plays the music and the sounds. IsSound and IsMusic are
/// 0 or 1; setting IsMusic mutes or unmutes the music, and sounds play only while IsSound is 1.
/// </summary>
public class AudioManager : MonoBehaviour {

	public AudioSource MusicSource, SoundSource;
	public AudioClip MenuBGM, GameBGM, ButtonSound, GameoverSound, LevelCompleteSound;
	[HideInInspector]
	public int IsSound = 1;

	private int isMusic = 1;
	public int IsMusic{
		get
		{
			return isMusic;
		}
		set
		{
			isMusic = value;
			MusicSource.mute = isMusic == 0;
		}
	}

	// Singleton Pattern
	private static AudioManager instance;
	public static AudioManager Instance{
		get
		{
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	public void play_MenuBGM(){
		PlayMusic (MenuBGM);
	}

	public void play_GameBGM(){
		PlayMusic (GameBGM);
	}

	public void PlayButton(){
		PlaySound (ButtonSound);
	}

	public void PlayGameover(){
		PlaySound (GameoverSound);
	}

	public void PlayLevelComplete(){
		PlaySound (LevelCompleteSound);
	}

	void PlayMusic(AudioClip clip){
		MusicSource.clip = clip;
		MusicSource.loop = true;
		MusicSource.Play ();
	}

	void PlaySound(AudioClip clip){
		if (IsSound == 1) {
			SoundSource.clip = clip;
			SoundSource.Play ();
		}
	}
}
