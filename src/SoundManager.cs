/*
 * Plays the first clip in clips whose name matches through one shared AudioSource, replacing its
 * clip.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager> {
	public List<AudioClip> clips;
	public AudioSource audioSource;

	public void PlayClip(string clipName) {
		audioSource.clip = clips.Find(c => c.name == clipName);
		audioSource.Play();
	}
}
