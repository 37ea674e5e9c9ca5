/*
 * Loads and loops the toilet background music whenever the audio source has no clip.
 */
using UnityEngine;

public class Process_BGM : MonoBehaviour
{
	public AudioSource        Audio_BGM;

	void Start()
	{
	}

	void Update()
	{
		//check audio
		if (Audio_BGM.clip == null)
		{
			Audio_BGM.clip = Resources.Load<AudioClip>("0_sound/BGM/bgm_toliet");
			Audio_BGM.loop = true;
			Audio_BGM.Play();
		}
	}
}
