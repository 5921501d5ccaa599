/*
 * Plays each game sound through one shared AudioSource. Every method sets the clip, a fixed volume
 * and a pitch, then calls Play, so a new sound cuts off whichever clip was playing. Coin, egg,
 * chick, stone and sheep sounds get a random pitch on each play, while the others stay at pitch 1.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    /// <summary>
    /// Shared by every method; each call overwrites its clip, volume and pitch, so no setting
    /// carries over from one sound to the next.
    /// </summary>
    public AudioSource soundFX;
	
	public AudioClip coin;
	public AudioClip egg;
    public AudioClip eggDoor;
    public AudioClip foundEgg;
    public AudioClip goldEgg;
    public AudioClip chickFood;
    public AudioClip stone;
    public AudioClip gameWin;
    public AudioClip gameOver;
    public AudioClip buttonClick;
    public AudioClip chickTouch;
    public AudioClip sheepTouch;
    public AudioClip sheepExplode;
    public AudioClip alien;

    public void PlayCoin()
	{
        soundFX.clip = coin;
        soundFX.volume = 0.2f;
        // Random.Range with floats can return either bound, so the pitch falls between 0.8 and
        // 1.2.
        soundFX.pitch = Random.Range(0.8f, 1.2f);
        soundFX.Play();
	}
	
	public void PlayEgg()
	{
        soundFX.clip = egg;
        soundFX.volume = 1.0f;
        soundFX.pitch = Random.Range(0.8f, 1.2f);
        soundFX.Play();
	}

    public void PlayGoldEgg()
    {
        soundFX.clip = goldEgg;
        soundFX.volume = 0.3f;
        soundFX.pitch = Random.Range(0.8f, 1.2f);
        soundFX.Play();
    }
	
	public void PlayEggDoor()
	{
        soundFX.clip = eggDoor;
        soundFX.volume = 1.0f;
        soundFX.pitch = Random.Range(0.8f, 1.2f);
        soundFX.Play();
	}

    public void PlayFoundEgg()
    {
        soundFX.clip = foundEgg;
        soundFX.volume = 1.0f;
        // The found-egg, chick-food, win, game-over, alien and button sounds play at pitch 1, so
        // they sound the same every time.
        soundFX.pitch = 1;
        soundFX.Play();
    }
	
	public void PlayChickFood()
	{
		soundFX.clip = chickFood;
        soundFX.volume = 0.3f;
        soundFX.pitch = 1;
        soundFX.Play();
	}

    public void PlayStone()
    {
        soundFX.clip = stone;
        soundFX.volume = 1.0f;
        // The stone sound uses a narrower spread, 0.9 to 1.1.
        soundFX.pitch = Random.Range(0.9f, 1.1f);
        soundFX.Play();
    }
	
	public void PlayGameWin()
	{
        soundFX.clip = gameWin;
        soundFX.volume = 1.0f;
        soundFX.pitch = 1;
        soundFX.Play();
	}
	
	public void PlayGameOver()
	{
        soundFX.clip = gameOver;
        soundFX.volume = 0.7f;
        soundFX.pitch = 1;
        soundFX.Play();
	}

    public void PlayChick()
    {
        soundFX.clip = chickTouch;
        soundFX.volume = 1.0f;
        soundFX.pitch = Random.Range(0.8f, 1.2f);
        soundFX.Play();
    }

    public void PlaySheep()
    {
        soundFX.clip = sheepTouch;
        soundFX.volume = 0.2f;
        // Both sheep sounds are raised in pitch, to between 1.2 and 1.7, and played quietly at
        // 0.2.
        soundFX.pitch = Random.Range(1.2f, 1.7f);
        soundFX.Play();
    }

    public void PlaySheepExplode()
    {
        soundFX.clip = sheepExplode;
        soundFX.volume = 0.2f;
        soundFX.pitch = Random.Range(1.2f, 1.7f);
        soundFX.Play();
    }

    public void PlayAlien()
    {
        soundFX.clip = alien;
        soundFX.volume = 1.0f;
        soundFX.pitch = 1;
        soundFX.Play();
    }
	
	public void PlayButton()
	{
        soundFX.clip = buttonClick;
        soundFX.volume = 1.0f;
        soundFX.pitch = 1;
        soundFX.Play();
	}
}
