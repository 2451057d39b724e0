/*
 * Plays indexed clips on one AudioSource through a static instance set in Awake.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip[] clip;
	public static SoundManager instance;
	private AudioSource source;

	void Awake(){
		source = GetComponent<AudioSource>();
		instance = this;
	}
	public void Play(int index){
		// Replacing the clip cuts off any sound still playing.
		source.clip = clip[index];
		source.Play();
	}

}
