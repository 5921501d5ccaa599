/*
 * Plays random tracks back to back with fades. Each track starts silent and Update raises its
 * volume to 0.2. VolumeDown is scheduled five seconds before the clip ends, and five seconds after
 * that NextSong picks the next track.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
	
	public static bool musicOn = true;
	
	public AudioSource music;
	
	public AudioClip[] tracks;

	public static bool volumeUp;
	public static bool volumeDown;
	
	
	void Start () 
	{
		// A track whose fade-out is already scheduled (MainMenu's start runs NextSong) keeps the one chain.
		if(musicOn && !IsInvoking("VolumeDown"))
		{
			music.volume = 0;
			music.clip = tracks[Random.Range(0, tracks.GetLength(0))];
			music.Play();
			volumeUp = true;
			volumeDown = false;

			Invoke("VolumeDown", music.clip.length - 5.0f);
		}
	}
	
	public void NextSong()
	{
		if(musicOn)
		{
			music.volume = 0;
			music.clip = tracks[Random.Range(0, tracks.GetLength(0))];
			music.Play();
			volumeUp = true;
			volumeDown = false;

			Invoke("VolumeDown", music.clip.length - 5.0f);
        }
	}

	public void VolumeDown()
	{
		volumeUp = false;
		volumeDown = true;

		Invoke("NextSong", 5.0f);
	}

	void Update()
	{
		if(volumeUp)
		{
			// Because of the return, this runs at most once per frame; at 0.05 per second, a fade
			// between 0 and 0.2 takes four seconds, inside the five-second window.
			while(music.volume < 0.2f)
			{
				music.volume += 0.05f*Time.deltaTime;
				return;
			}
			volumeUp = false;
		}

		if(volumeDown)
		{
			while(music.volume > 0.0f)
			{
				music.volume -= 0.05f*Time.deltaTime;
				return;
			}
			volumeDown = false;
		}
	}
	
}
