/*
 * Plays chapter music and one-shot sound effects, and exposes a static Instance. Start reads the
 * sound and music preferences from PlayerPrefs, then runs the level-load logic for the scene
 * already open. Each level load converts the scene index to a level number. The clip changes only
 * when that level lies outside the range of the current chapter, so music continues uninterrupted
 * across levels of the same chapter. The apply methods change the flags at runtime.
 */
using UnityEngine;
using Holoville.HOTween;

public class AudioManager : MonoBehaviour 
{
	public static AudioManager Instance;

	// Sounds
	public AudioClip springMusic;
	public AudioClip autumnMusic;
	public AudioClip winterMusic;

	private bool soundEnabled = true;
	private bool musicEnabled = true;

	private int currentChapter = 1;
	
	// This ensures that the last play song is playing at the beginning of the game
	private bool gameJustStarted = true;
	
	void Start()
	{
		// The read of the "sound" key at the end of Start replaces this value of soundEnabled.
		soundEnabled = PlayerPrefs.GetInt("soundEnabled",1) == 1;
		musicEnabled = PlayerPrefs.GetInt("musicEnabled",1) == 1;

		// gameJustStarted is still true here, so the music is chosen from the lastWorldPlayed
		// preference.
		OnLevelWasLoaded(Application.loadedLevel); 



		Instance = this;
		if (PlayerPrefs.GetInt("sound", 1) == 1) {
			soundEnabled =  true;
		} else {
			soundEnabled = false;
		}
	}
    
    public void playSound(AudioClip clip, Vector3 position, float volume = 1)
    {
		if (soundEnabled) {
        	AudioSource.PlayClipAtPoint(clip, position, volume);
		}
    }
	
	// This function is called whenever a level is finished loaded
	// OnLevelWasLoaded(level) we check level conditions to to play the correct music
	private void OnLevelWasLoaded(int level)
	{
		// The scene index minus one gives the level number. For example, scene 21 becomes level
		// 20, which plays spring music.
		level = level - 1;

		if (musicEnabled) {
			if (gameJustStarted) {
				gameJustStarted = false;
			
				int lastWorldPlayed = PlayerPrefs.GetInt("lastWorldPlayed", 1);
			
				// Worlds 1, 2 and 3 map to the first level of their chapter (1, 21, 41); any other
				// stored value starts no music.
				switch (lastWorldPlayed)
				{
				case 1:
					updateMusic(1);
					break;
				case 2:
					updateMusic(21);
					break;
				case 3:
					updateMusic(41);
					break;
				}
			}
		
			else {
				// If the new level is inside the current chapter's range, the playing clip is left
				// alone. Level 0 or levels above 60 match no range in updateMusic, so the clip
				// does not change.
				switch (currentChapter)
				{
				case 1:
					if(level > 0 && level < 21)
					{
					}
					else
					{
						updateMusic(level);
					}
					break;
				case 2:
					if(level > 20 && level < 41)
					{
					}
					else
					{
						updateMusic(level);
					}
					break;
				case 3:
					if(level > 40 && level < 61)
					{
					}
					else
					{
						updateMusic(level);
					}
					break;
				default:
					break;
				}
			}	
		}
	}
	
	/// <summary>
	/// Levels 1–20 play spring, 21–40 autumn and 41–60 winter, restarting the clip and recording
	/// currentChapter for later loads.
	/// </summary>
	private void updateMusic(int level)
	{
		if(level < 21 && level > 0)
		{
			//Level 1 - 20 -> MusicPlayer Level 1
			audio.clip = springMusic;
			audio.Play();
			currentChapter = 1;
		}
		else if (level < 41 && level > 20) 
		{
			//Level 21 - 40 -> MusicPlayer Level 2
			audio.clip = autumnMusic;
			audio.Play();
			currentChapter = 2;
		}
		else if (level < 61 && level > 40) 
		{
			//Level 41 - 60 -> MusicPlayer Level 3
			audio.clip = winterMusic;
			audio.Play();
			currentChapter = 3;
		}
	}
	
	public void applySoundSetting(bool enabled) 
	{
		soundEnabled = enabled;
	}

    public void applyMusicSetting(bool enabled)
    {
        musicEnabled = enabled;
        // With no AudioSource attached, only the flag changes.
        if (!audio)
        {

        }
        else
        {
            if (musicEnabled && !audio.isPlaying)
            {
                audio.Play();
            }
            else if (!musicEnabled)
            {
                audio.Pause();
            }
        }
    }
}
