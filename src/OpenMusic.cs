/*
 * At Start, plays the attached AudioSource if SaveManager's music setting is on, otherwise pauses
 * it.
 */
using UnityEngine;

public class OpenMusic : MonoBehaviour
{
	public AudioSource music;		//游戏背景音乐
	
	// Use this for initialization
	void Start () {	
		//播放音乐
		music = GetComponent<AudioSource>();
		if(SaveManager.getInstance().audioEnabled)
		{
			if(!music.isPlaying)
				music.Play();
		}
		else
		{
			if(music.isPlaying)
				music.Pause();
		}
	}
}
