/*
 * Plays a named clip through one AudioSource, found by a linear search of sounds, either as a
 * one-shot or as the source's own clip. A name with no match plays nothing, and on duplicate names
 * the first wins.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	[System.Serializable]
	public class Sound
	{
		public string name;
		public AudioClip clip;
	}

	public static SoundManager instance;

	public List<Sound> sounds = new List<Sound>();
	public AudioSource audioSource;

	void Awake()
	{
		instance = this;
	}

	public void PlaySound(string name, bool oneShot)
	{
		for (int i = 0; i < sounds.Count; i++) {
			if (sounds [i].name == name) {
				if (oneShot) {
					audioSource.PlayOneShot (sounds [i].clip);
				} else {
					audioSource.clip = sounds [i].clip;
					audioSource.Play ();
				}
				return;
			}
		}
	}
}
