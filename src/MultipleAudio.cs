/*
 * Rotates clips across sessions: Update watches the AudioSource, saving the following index under
 * prefKey when playback starts and assigning that clip once playback stops.
 */
using System;
using UnityEngine;

public class MultipleAudio : MonoBehaviour {
	
	public AudioClip[] audioClips;
	
	private int currentAudioIndex;
	private bool audioPlaying;
	
	public string prefKey = String.Empty;
	
	private void Start()
	{
		if(PlayerPrefs.HasKey(prefKey)){
			currentAudioIndex = PlayerPrefs.GetInt(prefKey);
		}else{
			currentAudioIndex = 0;
		}
		
		SetNextAudio();
	}
	
	private void Update() {
		if ( audio.isPlaying && !audioPlaying ) {
			SaveNextAudioIndex();
			audioPlaying = true;
		}
		
		if ( !audio.isPlaying && audioPlaying ) {
			SetNextAudio();
			audioPlaying = false;
		}
	}
	
	private void SetNextAudio()
	{
		audio.clip = audioClips[currentAudioIndex];
	}
	
	private void SaveNextAudioIndex()
	{
		// Wraps to 0 after the last clip; index 2 of 3 becomes 0.
		currentAudioIndex++;
		if(currentAudioIndex >= audioClips.Length){
			currentAudioIndex = 0;
		}
		
		PlayerPrefs.SetInt(prefKey, currentAudioIndex);
	}
}
