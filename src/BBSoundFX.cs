/*
 * Plays sound effects and crossfades background and combat music in answer to notifications, and
 * follows on/off settings kept in PlayerPrefs. The object persists across scenes and registers its
 * observers again after each level load. Effects use the first idle source from a fixed pool.
 * Music uses two faders, and the background one starts only in certain levels.
 */
using UnityEngine;

public class BBSoundFX : MonoBehaviour
{
    public AudioClip buttonClick;
    public AudioClip pageFlip;
    public AudioClip theEnd;
    public AudioClip trade;
    public AudioClip fight;
    public AudioClip roll;
    public AudioClip combatHit;
    public AudioClip backgroundMusic;
    public AudioClip battleMusic;

    public BBSoundFader musicSourceBackground;
    public BBSoundFader musicSourceCombat;

    public bool effectsOn = true;
    public bool musicOn = true;

    /// <summary>
    /// Pool for one-shot effects; how many can overlap is limited to its size.
    /// </summary>
    public AudioSource[] sources;
    void Start()
    {
        loadFromConfig();
        DontDestroyOnLoad(gameObject);

        BBSoundSettingsChanged();
        setupObservers();
    }
    void loadFromConfig() 
    {
        // Clips set on the fader sources in the scene are kept; only empty ones fall back to the
        // fields here.
        if(musicSourceBackground.audio.clip == null)
            musicSourceBackground.audio.clip = backgroundMusic;
        if(musicSourceCombat.audio.clip == null)
            musicSourceCombat.audio.clip = battleMusic;
    }
    void setupObservers() 
    {
        if (BBNotificationServer.instance == null)
            return;
        BBNotificationServer.instance.addObserver(gameObject, "BBCrossfadeToNothing");
        BBNotificationServer.instance.addObserver(gameObject, "BBSoundSettingsChanged");
        BBNotificationServer.instance.addObserver(gameObject, "BBCrossfadeToBackground");
        BBNotificationServer.instance.addObserver(gameObject, "BBCrossfadeToCombat");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayRoll");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayPageFlip");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayBoxCheck");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayFight");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayTradeSound");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayCombatHit");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayActivate");
        BBNotificationServer.instance.addObserver(gameObject, "BBPlayTheEnd");
        BBNotificationServer.instance.addObserver(gameObject, "BBToggleMute");
    }
    void OnLevelWasLoaded(int level) 
    {
        //we get decent results with just sending myself messages
        Invoke("setupObservers", 0.25f);
        BBSoundSettingsChanged();
    }
    public void BBCrossfadeToNothing() 
    {
        if(musicOn) {
            musicSourceBackground.fadeOut();
            musicSourceCombat.fadeOut();
        }
    }
    public void BBCrossfadeToBackground() 
    {
        musicSourceCombat.fadeOut();
        // The combat track still fades out when this config flag is set; only the background
        // fade-in is skipped.
        if(BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu"))
            return;
        if(musicOn) {
            musicSourceBackground.fadeIn();
        }
    }
    public void BBCrossfadeToCombat() 
    {
        musicSourceBackground.fadeOut();
        if(BBConfigManager.instance.boolForKey("backgroundMusicOnlyInMenu"))
            return;
        if(musicOn) {
            musicSourceCombat.fadeIn();
        }
    }
    public void BBSoundSettingsChanged() 
    {
        // A missing key reads as 0, so effects and music are off until a setting is stored.
        if(PlayerPrefs.GetInt("BBSoundEffectsOn", 0) == 0) {
            effectsOn = false;
        } else {
            effectsOn = true;
        }
        
        if(PlayerPrefs.GetInt("BBMusicOn", 0) == 0) {
            musicOn = false;
            musicSourceBackground.fadeOut();
            musicSourceCombat.fadeOut();
        } else {
            musicOn = true;
            if(musicSourceBackground.audio.isPlaying == false) {
                //don't play the background music when we launched on the title screen.
                if(Application.loadedLevel == 1 || Application.loadedLevel > 2)
                    musicSourceBackground.fadeIn();
            }
        }
    }

    public void BBToggleMute()
    {
        // If either is on, both are stored as 0 (off); only when both are off are both stored as
        // 1.
        int on = (effectsOn || musicOn) ? 0 : 1;
        PlayerPrefs.SetInt("BBSoundEffectsOn", on);
        PlayerPrefs.SetInt("BBMusicOn", on);
        BBSoundSettingsChanged();
    }

    public void playSoundWithKey(string soundKey)
    {
        if(soundKey == null || soundKey.Length < 1)
            return;
        string soundName = BBConfigManager.instance.stringForKey(soundKey);
        if(soundName == null || soundName.Length < 1)
            return;
        //can't have a file extension when calling Resources.Load
        soundName = soundName.Replace(".caf", string.Empty);
        AudioClip soundClip = Resources.Load("Media/soundFX/" + soundName) as AudioClip;
        playClip(soundClip);
    }

    public void BBPlayBoxCheck()
    {
        playClip(buttonClick);
    }
    public void BBPlayTradeSound()
    {
        playClip(trade);
    }
    public void BBPlayTheEnd() 
    {
        playClip(theEnd);
    }
    public void BBPlayRoll() 
    {
        playClip(roll);
    }
    public void BBPlayCombatHit() 
    {
        playClip(combatHit);
    }
    public void BBPlayPageFlip() 
    {
        playClip(pageFlip);
    }
    public void BBPlayFight() 
    {
        playClip(fight);
    }
    /// <summary>
    /// Shares the button click clip with BBPlayBoxCheck.
    /// </summary>
    public void BBPlayActivate() 
    {
        playClip(buttonClick);
    }
    public void playClip(AudioClip clip) 
    {
        if(effectsOn == false) {
            return;
        }
        // Uses the first source that is not playing; when all are busy, the clip is dropped.
        foreach(AudioSource source in sources) {
            if(source.isPlaying)
                continue;
            source.clip = clip;
            source.Play();
            return;
        }
    }
}
