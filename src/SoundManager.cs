/*
 * Plays the game's audio: one-shot effects on this object's AudioSource, and background music and
 * farm ambience on the AudioSources of two assigned objects. Awake stores itself as the shared
 * instance, caches the three sources and applies on/off settings read from PlayerPrefs keys
 * bgMusicVolume and bgSoundVolume. The toggle methods flip the cached flags, set the volumes and
 * write the new value back to PlayerPrefs. Most play methods fire a serialized clip; a few load a
 * clip by name through SCUtil or Resources at call time.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private bool isSoundOn_;
	private bool isBackGroundMusicOn_;
	/// <summary>
	/// Set by the most recent SoundManager to wake; sharedSoundManager returns it as stored, which
	/// is null before any Awake.
	/// </summary>
	private static SoundManager shared_instance;

	[SerializeField]
	private GameObject bgMusic;
	[SerializeField]
	private GameObject farmAmbience;
	[SerializeField]
	private AudioClip xpCollect, buttonTap, truckLeave, grabEffect, coinCollect, orderFilled, truckReturn, cancelEffect, truckCollect, truckEngineLoop, truckSingleHorn, truckDoubleHorn, orderItemMissing,SiloBarnUpgrade;
	[SerializeField]
	private AudioClip Seed_2,DogSound,CatSound,HorseSound;
	[SerializeField]
	private AudioClip SOUND_CROP_HARVEST2;
	[SerializeField]
	private AudioClip PLACE_OBJECT;
	[SerializeField]
	private AudioClip SOUND_COLLECT_PRODUCT;
	[SerializeField]
	private AudioClip SOUND_SPEEDUP;
	[SerializeField]
	private AudioClip SOUND_LEVEL_UP;
	[SerializeField]
	private AudioClip SOUND_ANIMAL_FEED;
	[SerializeField]
	private AudioClip SOUND_HARVEST_UI;
	[SerializeField]
	private AudioClip SOUND_MINE_SELECT;
	[SerializeField]
	private AudioClip KGAME_SOUND_TRAIN_ARRIVAL;
	[SerializeField]
	private AudioClip KGAME_SOUND_TRAIN_DEPART;
	[SerializeField]
	private AudioClip KGAME_SOUND_TRAIN_STEAM;
	[SerializeField]
	private AudioClip KGAME_SOUND_PET_WHISTLE;
	[SerializeField]
	private AudioClip KGAME_SOUND_SHIP_WHISTLE;
	[SerializeField]
	private AudioClip[] ambientsRandom;
	
	private AudioClip _currentAmbience;

	private void Awake ()
	{
		shared_instance = this;
	
		// This object and both assigned objects need an AudioSource, since setSoundSettings uses
		// all three right away.
		audioSource = GetComponent<AudioSource> ();
		backgroundMusic = bgMusic.GetComponent<AudioSource> ();
		farmAmbienceSource = farmAmbience.GetComponent<AudioSource> ();
	
		setSoundSettings ();
	}
	
	AudioSource audioSource;
	AudioSource backgroundMusic;
	AudioSource farmAmbienceSource;
	
	
	public static SoundManager sharedSoundManager (bool createInstanceIfNull = true)
	{
		return shared_instance;
	}
	
	private void setSoundSettings ()
	{
		isBackGroundMusicOn_ = isMusicOn ();

		// Music that is on plays at half volume, while effects and ambience play at full; off is 0
		// for all. Example: bgMusicVolume=1 and bgSoundVolume=0 give music 0.5, effects 0 and
		// ambience 0.
		float BackgroundMusicVolume = isBackGroundMusicOn_ ? 0.5f : 0;
		backgroundMusic.volume = BackgroundMusicVolume;

		isSoundOn_ = isSoundVolumeOn ();

		float soundVolume = isSoundOn_ ? 1 : 0;
		
		audioSource.volume = soundVolume;
		farmAmbienceSource.volume = soundVolume;
	}
	
	public void playTruckCollectEffect ()
	{
		audioSource.PlayOneShot (truckCollect);
	}
	
	private void setMusicStatus (int pValue)
	{
		PlayerPrefs.SetInt ("bgMusicVolume", pValue);
		PlayerPrefs.Save ();
	}
	
	private bool isMusicOn ()
	{
		// Any stored value of 1 or more counts as on, and the default of 1 means a first launch
		// starts with music on.
		isBackGroundMusicOn_ = (PlayerPrefs.GetInt ("bgMusicVolume", 1) >= 1);
		return isBackGroundMusicOn_;
	}
	
	private void setSoundStatus (int pValue)
	{
		PlayerPrefs.SetInt ("bgSoundVolume", pValue);
		PlayerPrefs.Save ();
	}

	private bool isSoundVolumeOn ()
	{
		isSoundOn_ = (PlayerPrefs.GetInt ("bgSoundVolume", 1) >= 1);
		return isSoundOn_;
	}
	
	public void playButtonTapMusic ()
	{
		audioSource.PlayOneShot (buttonTap);
	}
	
	public void playTruckSingleHornEffect ()
	{
		audioSource.PlayOneShot (truckSingleHorn);
	}
	
	public void playTruckDepartureEffect ()
	{
		audioSource.PlayOneShot (truckLeave);
	}
	
	public void stopTruckEngineEffect ()
	{
		// Stop halts every clip playing on the shared effect source, not only the engine, because
		// all one-shot effects use that source.
		audioSource.loop = false;
		audioSource.Stop ();
	
	}

	public void playDogSoundEffect()
	{
		audioSource.PlayOneShot (DogSound);
	}

	public void playCatSoundEffect()
	{
		audioSource.PlayOneShot (CatSound);
	}

	public void playHorseEffect()
	{
		audioSource.PlayOneShot (HorseSound);
	}
	
	public void playTruckDoubleHornEffect ()
	{
		audioSource.PlayOneShot (truckDoubleHorn);
	}
	
	public void playTruckEngineEffect ()
	{
		audioSource.PlayOneShot (truckEngineLoop);
	}
	
	public void playOrderFilledEffect ()
	{
		audioSource.PlayOneShot (orderFilled);
	}
	
	public void playOrderItemsMissingEffect ()
	{
		audioSource.PlayOneShot (orderItemMissing);
	}
	
	public void playAnimalFeedEffect ()
	{
		audioSource.PlayOneShot (SOUND_ANIMAL_FEED);
	}
	
	public void playAnimalEffect (string animalKey,string state)
	{
		// Stopping the animal sound when they are still playing the previous one
		if (audioSource.isPlaying)
			return;
		
		
		string soundtoPlay=animalKey+"_"+state;
		// The clip path is Sounds/<animalKey>_<state>; for example, key cow and state eat load
		// Sounds/cow_eat.
		AudioClip audioClip = SCUtil.LoadAudioClip("Sounds/"+soundtoPlay);
		audioSource.PlayOneShot(audioClip);
		// The current habitant is recorded only when the source was idle; the early return skips
		// this too.
		SCAnimalOperationController.CurrentHabitant = animalKey;
	}
	
	public void playMakerEffect (string makerKey,string state)
	{
		// Stopping the maker sound when it is still playing the previous one
		if (audioSource.isPlaying)
			return;
		
		string soundtoPlay=makerKey+"_"+state;
		AudioClip audioClip = SCUtil.LoadAudioClip("Sounds/"+soundtoPlay);
		audioSource.PlayOneShot(audioClip);
	}
	public void playSpiningEffect()
	{
			AudioClip audioClip = SCUtil.LoadAudioClip("Sounds/"+"loginWheelSpinning");
			audioSource.PlayOneShot(audioClip);
	}
	public void playSpinStopEffect()
{
		AudioClip audioClip = SCUtil.LoadAudioClip("Sounds/"+"loginWheelStop");
		audioSource.PlayOneShot(audioClip);
}
	
	float getBackgroundMusicVolume ()
	{
		return 0;
	}
	
	void setBackgroundMusicVolume (float volume)
	{

		backgroundMusic.volume = volume;

		// The volume is truncated to int for storage: 1.0 stores 1 (on), 0 stores 0, and 0.5 would
		// store 0 (off).
		setMusicStatus ((int)volume);
	}
	
	void setSoundVolume (float volume)
	{
		audioSource.volume = volume;
		farmAmbienceSource.volume = volume;

		// Effects and ambience share one volume and one stored flag, so they switch together.
		setSoundStatus ((int)volume);
	}
	
	float getEffectsVolume ()
	{
		return 0;
	}
	
	void setEffectsVolume (float volume)
	{
	}
	
	public void SetBackgroundMusicForMatch3 (int vol)
	{
		// The int goes straight through: 1 or above stores on, and anything below stores off.
		this.setBackgroundMusicVolume (vol);
	}
	
	int playEffect (string filename, int durationInSec)
	{
		float volume = getEffectsVolume ();
		return -1;
	}
	int playEffect (string filename,string filePath, int durationInSec)
	{
		float volume = getEffectsVolume ();
		// getEffectsVolume returns 0, so this overload returns -1 before reaching stopEffect.
		if (volume == 0) {
			return -1;
		}
		
		//for single shot effect, stop other effect with the same key
		this.stopEffect (filename);
		return -1;
	}
	
	int playEffect (string filename, bool bLoop)
	{
		float vol = (float)getEffectsVolume ();
		
		return -1;
	}
	
	private void playEffectCB ()
	{
	}
	
	void stopEffect (string filename)
	{
	}
	
	void playBackgroundMusic (string filename, bool bLoop)
	{
	}
	
	void playHomeScreenBackgroundMusic ()
	{
		// Does nothing while music is flagged off; the flag comes from PlayerPrefs at Awake or
		// from the last toggle.
		if (!isBackGroundMusicOn_)
			return;
		
		backgroundMusic.Play();
	}
	
	public void toggleBackGroundMusic ()
	{
		// toggle background music
		if (isBackGroundMusicOn_) {
			/* stop the background music */
			isBackGroundMusicOn_ = false;
			setBackgroundMusicVolume (0);
		} else {
			/* play the background music */
			isBackGroundMusicOn_ = true;
			// Turning music on here sets volume 1.0, while startup in setSoundSettings uses 0.5.
			setBackgroundMusicVolume (1.0f);
		}
	}
	
	public bool isBackgroundMusicOn ()
	{
		return isBackGroundMusicOn_;
	}
	
	public bool isSoundOn ()
	{
		return isSoundOn_;
	}
	
	/// <summary>
	/// Toggles the sound.
	/// </summary>
	public void toggleSoundBtn ()
	{
		if (isSoundOn_) {
			/* toggle the sound */
			isSoundOn_ = false;
			// Muting stores 0 under bgSoundVolume, so the next launch starts with effects and
			// ambience silent.
			setSoundVolume (0f);
			
		} else {
			/* toggle the sound */
			isSoundOn_ = true;
			setSoundVolume (1f);
		}
	}
	
	public void playObjectPlaceEffect ()
	{
		audioSource.PlayOneShot (PLACE_OBJECT);
	}
	
	public void playXPCollectEffect ()
	{
		audioSource.PlayOneShot (xpCollect);
	}

	public void playCropHarvestEffect ()
	{
		audioSource.PlayOneShot (SOUND_CROP_HARVEST2);
	}

	public void playCropSeedEffect()
	{
		audioSource.PlayOneShot (Seed_2);
	}

	public void playSpeedUpEffect ()
	{
		audioSource.PlayOneShot (SOUND_SPEEDUP);
	}

	public void playLevelUpEffect ()
	{
		audioSource.PlayOneShot (SOUND_LEVEL_UP);
	}

	public void playExpansionUnlockEffect ()
	{
	}
	
	public void playCoinsCollectEffect ()
	{
		audioSource.PlayOneShot (coinCollect);
	}
	
	public void playStorageUpgradeEffect ()
	{
		audioSource.PlayOneShot (SiloBarnUpgrade);
	}
	
	public void playMineSelectEffect ()
	{
		audioSource.PlayOneShot (SOUND_MINE_SELECT);
	}
	
	public void playPetsSoundEffect (string soundName)
	{
		// soundName goes to SCUtil.LoadAudioClip as given, with no Sounds/ prefix, unlike the
		// animal and maker methods.
		audioSource.PlayOneShot (SCUtil.LoadAudioClip (soundName));
		return;
	}

	public void playPetsSoundEffectFetch (string soundName)
	{
		audioSource.PlayOneShot (KGAME_SOUND_PET_WHISTLE);
		return;
	}
	
	public void playShipSoundEffect ()
	{
		audioSource.PlayOneShot (KGAME_SOUND_SHIP_WHISTLE);
	}

	public void playPeddlerCollectEffect ()
	{
		// Uses the same truckCollect clip as playTruckCollectEffect.
		audioSource.PlayOneShot (truckCollect);
	}

	public void playGrabEffect ()
	{
		audioSource.PlayOneShot (grabEffect);
	}

	public void playHarvestUIOpenEffect ()
	{
		audioSource.PlayOneShot (SOUND_HARVEST_UI);
	}

	public void playCancelEffect ()
	{
		audioSource.PlayOneShot (cancelEffect);
	}

	public void playCollectProductEffect ()
	{
		audioSource.PlayOneShot (SOUND_COLLECT_PRODUCT);
	}

	public void playAnimalCollectProductEffect ()
	{
		// Uses the same clip as playCollectProductEffect.
		audioSource.PlayOneShot (SOUND_COLLECT_PRODUCT);
	}

	public void playChopTreeEffect ()
	{
		// These three load their clip from Resources on every call instead of using a serialized
		// field.
		audioSource.PlayOneShot (Resources.Load<AudioClip> ("Sounds/SFX55_Tree_Chop_VBR"));
	}

	public void playChopCactiEffect ()
	{
		audioSource.PlayOneShot (Resources.Load<AudioClip> ("Sounds/SFX53_Cactus_Chop_VBR"));
	}

	public void playDestroyRocksEffect ()
	{
		audioSource.PlayOneShot (Resources.Load<AudioClip> ("Sounds/SFX54_Rock_Destroy_VBR"));
	}

	public void playTrainArrivalEffect ()
	{
		// The train clips are serialized fields assigned on the component, like most clips above.
		audioSource.PlayOneShot (KGAME_SOUND_TRAIN_ARRIVAL);
	}

	public void playTrainDepartureEffect ()
	{
		audioSource.PlayOneShot (KGAME_SOUND_TRAIN_DEPART);
	}

	public void playTrainSteamEffect ()
	{
		audioSource.PlayOneShot (KGAME_SOUND_TRAIN_STEAM);
	}

	public void playTruckArrivalEffect ()
	{
		// Truck arrival plays the truckReturn clip.
		audioSource.PlayOneShot (truckReturn);
	}
}
