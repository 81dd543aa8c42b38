/*
 * Plays all music and sound effects through one manager that survives scene loads. Start gives
 * three long-lived objects their own AudioSource for music, button clicks and the ambient loop,
 * loads saved volumes and on/off flags from PlayerPrefs, and starts the title music. Most effect
 * methods create a throwaway GameObject with its own AudioSource, set its clip and volume, and
 * destroy it after the clip length, so overlapping sounds don't cut each other off. A few looping
 * sounds live under fixed object names and are removed by finding them by name. Settings come in
 * through SaveAudioPrefabs, and the AudioEffectVolumCheck loop applies them to the long-lived
 * sources.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One entry per playable character. CharacterNormalAttackSoundPlay and CharacterAttackSoundPlay
/// choose an entry by its position in PlayerAttackSounds, using the parsed selected ID as that
/// position, and then choose a clip from ChrSound. The ID field itself is not read when choosing.
/// </summary>
[System.Serializable]
public class CharacterSoundPlays
{
    public int ID;
    public AudioClip[] ChrSound;
}

/// <summary>
/// One entry per boss. MobBossAttackSoundPlay chooses the entry by its list position with nameType
/// and the clip with type, so mobID is not consulted.
/// </summary>
[System.Serializable]
public class BossMonsterSoundPlays
{
    public int mobID;
    public AudioClip[] BossSound;
}

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake. Later copies destroy themselves, so other scripts always reach the
    /// one surviving manager across scene loads.
    /// </summary>
    public static SoundManager instance;

    public List<CharacterSoundPlays> PlayerAttackSounds = new List<CharacterSoundPlays>();
    public List<BossMonsterSoundPlays> BossMobAttackSounds = new List<BossMonsterSoundPlays>();

    /// <summary>
    /// AudioSource clamps volume to 0..1, so stored values outside that range play as the nearest
    /// end. Every effect method returns at once when isSfxMute is false.
    /// </summary>
    [Header("--- # Save Player Prefs")]
    public float saveSoundVol = 1.0f;
    public float saveMusicVol = 1.0f;
    public bool isSfxMute = false;
    public bool isBgmMute = false;
    /// <summary>
    /// Text form of the flags as stored in PlayerPrefs ("True" or "False"). Start parses them back
    /// into the bools.
    /// </summary>
    string soundMute;
    string musicMute;
    /// <summary>
    /// While this is true, AudioEffectVolumCheck keeps reapplying the flags and volumes. Setting it
    /// to false ends that loop.
    /// </summary>
    public bool isSetting = false;

    [Header("--- # Games SFx")]
    public AudioClip titleBgAudio;
    public AudioClip environmentAudio;
    public AudioClip[] uiButton;
    public AudioClip uiSlider;
    public AudioClip uiReward;
    public AudioClip[] uiUsePayment;
    public AudioClip[] roulettAudio;
    public AudioClip[] stageBgAudio;
    public AudioClip[] stageResult;
    public AudioClip[] playerAudio;
    public AudioClip[] monsterHitAudio;
    public AudioClip[] monsterAttackAudio;
    public AudioClip[] monsterProjectileAudio;
    public AudioClip bossSkillReadyAudio;
    public AudioClip[] comboSounds;
    public AudioClip[] stoneHitAudio;
    public AudioClip[] projectileAudio;
    public AudioClip monsterDieAudio;
    public AudioClip introAudio;
    public AudioClip warningBgAudio;
    public AudioClip[] ItemAudio;
    public AudioClip[] trapLoopAudio;
    public AudioClip clockAudio;

    [Header("--- # Set Manager")]
    public GameObject backgroundBgmObj;            //bgm sfx
    public GameObject uiButtonSoundObj;            //ui button sfx
    public GameObject environmentSoundObj;

    /// <summary>
    /// Created in Start, so calling a method that uses them before Start has run throws a
    /// NullReferenceException.
    /// </summary>
    AudioSource backgroundMusic;		//background audio 
    AudioSource uiButtonSound;          //ui button audio sfx
    AudioSource environmentSound;

    /// <summary>
    /// Trap loop sources owned by the scene. TrapAudioSettings caches them, and TrapAudioStart,
    /// TrapAudioStop and FanSoundFadeOut use them, so those three need TrapAudioSettings to have
    /// run in the current scene first.
    /// </summary>
    GameObject trapFanObj;
    GameObject trapCompasObj;
    AudioSource trapFanSound;
    AudioSource trapCompasSound;

    void Awake()
    {
        // Only the first manager keeps itself. A later copy destroys its own GameObject and
        // returns before reaching DontDestroyOnLoad.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
        // A copy that Awake destroyed sets up no sources and plays no music.
        if (instance != this)
        {
            return;
        }

        // playOnAwake is cleared so nothing sounds until a method assigns a clip and calls Play.
        backgroundMusic = backgroundBgmObj.AddComponent<AudioSource>();
        backgroundMusic.playOnAwake = false;
        DontDestroyOnLoad(backgroundBgmObj);

        uiButtonSound = uiButtonSoundObj.AddComponent<AudioSource>();
        uiButtonSound.playOnAwake = false;
        DontDestroyOnLoad(uiButtonSoundObj);

        environmentSound = environmentSoundObj.AddComponent<AudioSource>();
        environmentSound.playOnAwake = false;
        DontDestroyOnLoad(environmentSoundObj);


        // PlayerPrefs.GetFloat returns 0 for a missing key, and many methods below reread
        // "saveSoundVol" and "saveMusicVol", so a first run stores the defaults there.
        if (PlayerPrefs.HasKey("saveSoundVol")) { saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol"); }
        else { saveSoundVol = 1.0f; PlayerPrefs.SetFloat("saveSoundVol", saveSoundVol); }

        if (PlayerPrefs.HasKey("saveMusicVol")) { saveMusicVol = PlayerPrefs.GetFloat("saveMusicVol"); }
        else { saveMusicVol = 1.0f; PlayerPrefs.SetFloat("saveMusicVol", saveMusicVol); }


        // A missing key leaves the flag as "True", so a first run has both music and effects on.
        // bool.Parse accepts the "True"/"False" text that SaveAudioPrefabs writes.
        if (PlayerPrefs.HasKey("soundMute")) { soundMute = PlayerPrefs.GetString("soundMute"); }
        else { soundMute = true.ToString(); }

        if (PlayerPrefs.HasKey("musicMute")) { musicMute = PlayerPrefs.GetString("musicMute"); }
        else { musicMute = true.ToString(); }

        isSfxMute = bool.Parse(soundMute);
        isBgmMute = bool.Parse(musicMute);

        // The AudioSource mute is the inverse of the flag: the flag true means not muted. The
        // ambient loop goes with the effects, as in AudioEffectVolumCheck.
        if (isSfxMute == true)
        {
            uiButtonSound.mute = false;
            environmentSound.mute = false;
        }
        else
        {
            uiButtonSound.mute = true;
            environmentSound.mute = true;
        }

        if (isBgmMute == true)
        {
            backgroundMusic.mute = false;
        }
        else
        {
            backgroundMusic.mute = true;
        }

        TitleBackgroundMusicStart();
    }

    /// <summary>
    /// The title track loops at the saved music volume. The ambient source is stopped and its loop
    /// cleared, so only music plays on the title.
    /// </summary>
    public void TitleBackgroundMusicStart()
    {
        backgroundMusic.clip = titleBgAudio;
        backgroundMusic.volume = saveMusicVol;
        backgroundMusic.loop = true;
        // FadeInOfSoundCtrl rereads the level from PlayerPrefs and settles the volume there,
        // whatever was assigned just above.
        StartCoroutine(FadeInOfSoundCtrl());
        backgroundMusic.Play();

        environmentSound.Stop();
        environmentSound.loop = false;
    }

    /// <summary>
    /// Rereads the volume from PlayerPrefs and takes the source from the object named UISoundSfx,
    /// replacing the one made in Start. From then on, AudioEffectVolumCheck sets mute and volume on
    /// this found source. There is no isSfxMute check here, so whether the click is silent depends
    /// on that source's own mute flag. num must be a valid uiButton index.
    /// </summary>
    public
        void OnButtonAudioPlay(int num)
    {
        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        uiButtonSound = GameObject.Find("UISoundSfx").GetComponent<AudioSource>();
        uiButtonSound.clip = uiButton[num];
        uiButtonSound.volume = saveSoundVol;
        uiButtonSound.Play();
    }

    /// <summary>
    /// Pattern for the one-shot effects below. Each returns early when effects are off and rereads
    /// the volume from PlayerPrefs rather than the field. It then builds a new unparented
    /// GameObject with its own AudioSource, plays the clip, and schedules Destroy after the clip
    /// length so the object removes itself once the sound ends.
    /// </summary>
    public void OnSliderAudioPlay()
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject sliderSoundMgr = new GameObject("SliderSound");
        AudioSource sliderSound = sliderSoundMgr.AddComponent<AudioSource>();

        sliderSound.clip = uiSlider;
        sliderSound.volume = saveSoundVol;

        sliderSound.Play();
        Destroy(sliderSoundMgr, uiSlider.length);
    }

    /// <summary>
    /// type must be a valid index into uiUsePayment.
    /// </summary>
    public void UsePaymentAudioCtrl(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject upSoundMgr = new GameObject("UsePaySound");
        AudioSource upSound = upSoundMgr.AddComponent<AudioSource>();

        upSound.clip = uiUsePayment[type];
        upSound.volume = saveSoundVol;

        upSound.Play();
        Destroy(upSoundMgr, uiUsePayment[type].length);
    }

    public void OnRewardAudioCtrl()
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject rewardSoundMgr = new GameObject("RewardSound");
        AudioSource rewardSound = rewardSoundMgr.AddComponent<AudioSource>();

        rewardSound.clip = uiReward;
        rewardSound.volume = saveSoundVol;

        rewardSound.Play();
        Destroy(rewardSoundMgr, uiReward.length);
    }

    /// <summary>
    /// The roulette loop is not scheduled for destruction. It plays until DestroyRouletteLoopAudio
    /// or OnRouletteAudioAction removes the object named RouletteSound.
    /// </summary>
    public void OnRouletteAudioLoop()
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject rLoopSoundMgr = new GameObject("RouletteSound");
        AudioSource rLoopSound = rLoopSoundMgr.AddComponent<AudioSource>();

        rLoopSound.clip = roulettAudio[0];
        rLoopSound.loop = true;
        rLoopSound.volume = saveSoundVol;

        rLoopSound.Play();
    }

    /// <summary>
    /// GameObject.Find returns a single active object with that name, so each call removes at most
    /// one RouletteSound loop.
    /// </summary>
    public void DestroyRouletteLoopAudio()
    {
        GameObject sounds = GameObject.Find("RouletteSound");
        Destroy(sounds);
    }

    public void OnRouletteAudioAction()
    {
        // The loop is removed before the mute check, so it is cleared even when effects are turned
        // off.
        DestroyRouletteLoopAudio();
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject rActionSoundMgr = new GameObject("RouletteActionSound");
        AudioSource rActionSound = rActionSoundMgr.AddComponent<AudioSource>();

        rActionSound.clip = roulettAudio[1];
        rActionSound.volume = saveSoundVol;

        rActionSound.Play();
        Destroy(rActionSoundMgr, roulettAudio[1].length);
    }

    /// <summary>
    /// Swaps the music clip to the intro and restarts it, keeping the current volume and loop
    /// setting.
    /// </summary>
    public void InGameIntroAudioPlay()
    {
        backgroundMusic.clip = introAudio;
        backgroundMusic.Play();
    }

    /// <summary>
    /// Only restarts the fade-in toward the saved music volume. The clip is unchanged.
    /// </summary>
    public void MusicSoundChange()
    {
        StartCoroutine(FadeInOfSoundCtrl());
    }

    /// <summary>
    /// stageNum from GameManager indexes stageBgAudio, so every stage number needs a clip there.
    /// The ambient clip starts looping alongside the music and follows the effects mute set on
    /// environmentSound.
    /// </summary>
    public void InGameSound()
    {
        StartCoroutine(FadeInOfSoundCtrl());
        int stageLevel = GameManager.instance.stageNum;
        backgroundMusic.clip = stageBgAudio[stageLevel];
        backgroundMusic.Play();
        backgroundMusic.loop = true;


        environmentSound.clip = environmentAudio;
        environmentSound.Play();
        environmentSound.loop = true;
    }

    public void MobHitingSoundPlay(Vector3 Pos)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject eMobHitSoundMgr = new GameObject("MobHitSound");
        AudioSource eMobHitSound = eMobHitSoundMgr.AddComponent<AudioSource>();

        // Random.Range with ints excludes the upper bound, so any clip in monsterHitAudio can be
        // chosen, and the array must not be empty.
        int sound = UnityEngine.Random.Range(0, monsterHitAudio.Length);

        if (eMobHitSound.isPlaying)
        {
            Destroy(eMobHitSound, monsterHitAudio[sound].length);
        }
        else
        {
            eMobHitSound.clip = monsterHitAudio[sound];
            eMobHitSound.volume = saveSoundVol;

            eMobHitSound.Play();

            Destroy(eMobHitSoundMgr, monsterHitAudio[sound].length);
        }
    }

    public void MobDieSoundPlay(Vector3 Pos)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject eMobDieSoundMgr = new GameObject("MobDieSound");
        AudioSource eMobDieSound = eMobDieSoundMgr.AddComponent<AudioSource>();

        if (eMobDieSound.isPlaying)
        {
            Destroy(eMobDieSound, monsterDieAudio.length);
        }
        else
        {
            eMobDieSound.clip = monsterDieAudio;
            eMobDieSound.volume = saveSoundVol;

            eMobDieSound.Play();

            Destroy(eMobDieSoundMgr, monsterDieAudio.length);
        }
    }

    /// <summary>
    /// Unlike the other loops, the warning loop ends itself. Its object is destroyed after a fixed
    /// 4 seconds, whatever the clip length.
    /// </summary>
    public void MobBossWarnningSoundStart()
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject warnningsSoundMgr = new GameObject("WarnningSound");
        AudioSource warnningSound = warnningsSoundMgr.AddComponent<AudioSource>();

        warnningSound.clip = warningBgAudio;
        warnningSound.volume = saveSoundVol;
        warnningSound.loop = true;

        warnningSound.Play();

        Destroy(warnningsSoundMgr, 4.0f);
    }

    public void MobAttackSoundPlay(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject runSoundMgr = new GameObject("MobRunSound");
        AudioSource runSound = runSoundMgr.AddComponent<AudioSource>();

        runSound.clip = monsterAttackAudio[type];
        runSound.volume = saveSoundVol;

        runSound.Play();
        Destroy(runSoundMgr, monsterAttackAudio[type].length);
    }

    /// <summary>
    /// Keeps looping until MobBossSkillReadySoundStop destroys the object named BossReadySound.
    /// Starting it twice creates two such objects, and each stop call removes one.
    /// </summary>
    public void MobBossSkillReadySoundPlay()
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject sBossReadySoundMgr = new GameObject("BossReadySound");
        AudioSource sBossReadySound = sBossReadySoundMgr.AddComponent<AudioSource>();

        sBossReadySound.clip = bossSkillReadyAudio;
        sBossReadySound.volume = saveSoundVol;
        sBossReadySound.Play();
        sBossReadySound.loop = true;
    }

    public void MobBossSkillReadySoundStop()
    {
        GameObject sounds = GameObject.Find("BossReadySound");
        Destroy(sounds);
    }

    /// <summary>
    /// nameType selects the boss entry by list position and type selects the clip in its BossSound
    /// array. Both must be in range.
    /// </summary>
    public void MobBossAttackSoundPlay(int type, int nameType)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject bAttackSoundMgr = new GameObject("BossAttackSound");
        AudioSource bAttackSound = bAttackSoundMgr.AddComponent<AudioSource>();

        bAttackSound.clip = BossMobAttackSounds[nameType].BossSound[type];
        bAttackSound.volume = saveSoundVol;

        bAttackSound.Play();
        Destroy(bAttackSoundMgr, BossMobAttackSounds[nameType].BossSound[type].length);
    }

    public void MobProjectileSoundStart(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject mDownSoundMgr = new GameObject("mobProjectileSound");
        AudioSource mDownSound = mDownSoundMgr.AddComponent<AudioSource>();

        mDownSound.clip = monsterProjectileAudio[type];
        mDownSound.volume = saveSoundVol;

        mDownSound.Play();
        Destroy(mDownSoundMgr, monsterProjectileAudio[type].length);
    }

    public void CharacterSoundPlay(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject chrSoundMgr = new GameObject("ChrSound");
        AudioSource chrSound = chrSoundMgr.AddComponent<AudioSource>();

        chrSound.clip = playerAudio[type];
        chrSound.volume = saveSoundVol;

        chrSound.Play();
        Destroy(chrSoundMgr, playerAudio[type].length);
    }

    /// <summary>
    /// Random.Range(0, 4) gives 0 to 3, so each character's ChrSound array needs at least four
    /// clips.
    /// </summary>
    public void CharacterNormalAttackSoundPlay()
    {
        int type = UnityEngine.Random.Range(0, 4);

        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject chrSoundMgr = new GameObject("ChrAttackSound");
        AudioSource chrSound = chrSoundMgr.AddComponent<AudioSource>();

        // DataManager.selectID is text. int.Parse throws FormatException if it is not a whole
        // number, and the number it returns is used directly as a list position.
        int selectID = int.Parse(DataManager.instance.selectID);

        chrSound.clip = PlayerAttackSounds[selectID].ChrSound[type];
        chrSound.volume = saveSoundVol;

        chrSound.Play();
        Destroy(chrSoundMgr, PlayerAttackSounds[selectID].ChrSound[type].length);
    }

    /// <summary>
    /// Works like the normal attack sound, except that the caller chooses the clip index.
    /// </summary>
    public void CharacterAttackSoundPlay(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject chrSoundMgr = new GameObject("ChrAttackSound");
        AudioSource chrSound = chrSoundMgr.AddComponent<AudioSource>();

        int selectID = int.Parse(DataManager.instance.selectID);

        chrSound.clip = PlayerAttackSounds[selectID].ChrSound[type];
        chrSound.volume = saveSoundVol;

        chrSound.Play();
        Destroy(chrSoundMgr, PlayerAttackSounds[selectID].ChrSound[type].length);
    }

    /// <summary>
    /// type indexes comboSounds and must be in range.
    /// </summary>
    public void ComboSoundPlay(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject chrSoundMgr = new GameObject("ChrComboSound");
        AudioSource chrSound = chrSoundMgr.AddComponent<AudioSource>();

        chrSound.clip = comboSounds[type];
        chrSound.volume = saveSoundVol;

        chrSound.Play();
        Destroy(chrSoundMgr, comboSounds[type].length);
    }

    public void ProjectileSoundPlay(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject arrowSoundMgr = new GameObject("ProjectileSoundObj");
        AudioSource arrowSound = arrowSoundMgr.AddComponent<AudioSource>();

        arrowSound.clip = projectileAudio[type];
        arrowSound.volume = saveSoundVol;

        arrowSound.Play();
        Destroy(arrowSoundMgr, projectileAudio[type].length);

    }
    
    public void ItemAudioCtrl(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject ItemSoundMgr = new GameObject("ItemSound");
        AudioSource ItemSound = ItemSoundMgr.AddComponent<AudioSource>();

        ItemSound.clip = ItemAudio[type];
        ItemSound.volume = saveSoundVol;

        ItemSound.Play();
        Destroy(ItemSoundMgr, ItemAudio[type].length);
    }

    /// <summary>
    /// Must run once the scene's TrapFanSound and TrapCompasSound objects exist and are active,
    /// since GameObject.Find sees only active objects, and each needs an AudioSource. Clip 0 goes
    /// to the fan and clip 1 to the compass. Both are set to loop but are not started.
    /// </summary>
    public void TrapAudioSettings()
    {
        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");

        trapFanObj = GameObject.Find("TrapFanSound");
        trapCompasObj = GameObject.Find("TrapCompasSound");

        trapFanSound = trapFanObj.GetComponent<AudioSource>();
        trapCompasSound = trapCompasObj.GetComponent<AudioSource>();

        trapFanSound.clip = trapLoopAudio[0];
        trapFanSound.volume = saveSoundVol;
        trapFanSound.loop = true;

        trapCompasSound.clip = trapLoopAudio[1];
        trapCompasSound.volume = saveSoundVol;
        trapCompasSound.loop = true;
    }

    /// <summary>
    /// type 0 starts the fan loop and type 1 the compass loop. Any other value only refreshes both
    /// volumes. The volume is reread here, so a level saved after TrapAudioSettings ran is picked
    /// up.
    /// </summary>
    public void TrapAudioStart(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        trapFanSound.volume = saveSoundVol;
        trapCompasSound.volume = saveSoundVol;

        if (type == 0)
        {
            trapFanSound.Play();
        }
        else if (type == 1)
        {
            trapCompasSound.Play();
        }
    }

    /// <summary>
    /// The fan fades out through FanSoundFadeOut, while the compass stops at once. Values other
    /// than 0 and 1 do nothing.
    /// </summary>
    public void TrapAudioStop(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        if (type == 0)
        {
            StartCoroutine(FanSoundFadeOut());
        }
        else if (type == 1)
        {
            trapCompasSound.Stop();
        }
    }

    /// <summary>
    /// Counts a 3-second budget down in steps of 0.1, one step per 0.1 s wait, lowering the fan
    /// volume by 0.1 each step. From a volume of 1.0 the fan is silent after about ten steps (one
    /// second) and stopped after about thirty. The volume is put back to saveSoundVol before Stop,
    /// so the source is at the saved level for its next start.
    /// </summary>
    IEnumerator FanSoundFadeOut()
    {
        float fadeTimerSpeed = 3f;

        while (fadeTimerSpeed > 0)
        {
            fadeTimerSpeed -= 0.1f;
            trapFanSound.volume -= 0.1f;

            if (fadeTimerSpeed <= 0)
            {
                trapFanSound.volume = saveSoundVol;
                trapFanSound.Stop();
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Creates the ClockSound object that ClockAudioStart and ClockAudioStop find by name. It only
    /// prepares the looping source and does not play it. Those methods throw a
    /// NullReferenceException if no active ClockSound exists. Each call here adds another such
    /// object, while Find returns just one.
    /// </summary>
    public void ClockAudioSettings()
    {
        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");

        GameObject clockObj = new GameObject("ClockSound");
        AudioSource clockSounds = clockObj.AddComponent<AudioSource>();

        clockSounds.clip = clockAudio;
        clockSounds.volume = saveSoundVol;
        clockSounds.loop = true;
    }

    /// <summary>
    /// Reassigns the clip and volume on every call but calls Play only when the loop is not already
    /// running, so repeated calls don't restart it from the beginning.
    /// </summary>
    public void ClockAudioStart()
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");

        GameObject clockObj = GameObject.Find("ClockSound");
        AudioSource clockSounds = clockObj.GetComponent<AudioSource>();

        clockSounds.clip = clockAudio;
        clockSounds.volume = saveSoundVol;

        if (clockSounds.isPlaying == false)
        {
            clockSounds.Play();
        }
    }

    /// <summary>
    /// Stops the clock regardless of the effects flag. The object stays in place for later starts.
    /// </summary>
    public void ClockAudioStop()
    {
        GameObject clockObj = GameObject.Find("ClockSound");
        AudioSource clockSounds = clockObj.GetComponent<AudioSource>();

        clockSounds.Stop();
    }

    /// <summary>
    /// type 0 plays one of the first three stoneHitAudio clips at random, since Range(0, 3) gives 0
    /// to 2. type 1 reuses the monster death clip.
    /// </summary>
    public void BonusPigHitSoundPlay(int type)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject eMobHitSoundMgr = new GameObject("bonusPigObj");
        AudioSource eMobHitSound = eMobHitSoundMgr.AddComponent<AudioSource>();

        if (type == 0)
        {
            int sound = UnityEngine.Random.Range(0, 3);

            eMobHitSound.clip = stoneHitAudio[sound];
            eMobHitSound.volume = saveSoundVol;

            eMobHitSound.Play();
            Destroy(eMobHitSoundMgr, stoneHitAudio[sound].length);
        }
        else if (type == 1)
        {         
            eMobHitSound.clip = monsterDieAudio;
            eMobHitSound.volume = saveSoundVol;

            eMobHitSound.Play();
            Destroy(eMobHitSoundMgr, monsterDieAudio.length);
        }
    }

    /// <summary>
    /// result indexes stageResult and must be in range.
    /// </summary>
    public void StageResultAudioCtrl(int result)
    {
        if (isSfxMute == false)
        {
            return;
        }

        saveSoundVol = PlayerPrefs.GetFloat("saveSoundVol");
        GameObject stageResultSoundMgr = new GameObject("ResultSound");
        AudioSource stageResultSound = stageResultSoundMgr.AddComponent<AudioSource>();

        stageResultSound.clip = stageResult[result];
        stageResultSound.volume = saveSoundVol;

        stageResultSound.Play();
        Destroy(stageResultSoundMgr, stageResult[result].length);
    }

    /// <summary>
    /// Starts the settings loop. Each call starts another coroutine, and all of them end once
    /// isSetting becomes false.
    /// </summary>
    public void AllSfxEffectCheck()
    {
        isSetting = true;
        StartCoroutine(AudioEffectVolumCheck());
    }

    /// <summary>
    /// Each pass copies the mute flags and the volume fields, not PlayerPrefs, onto the three
    /// long-lived sources. Changes to the fields, such as those made by SaveAudioPrefabs, are
    /// therefore heard within a frame or so. Waiting in unscaled time keeps the loop running when
    /// Time.timeScale is 0.
    /// </summary>
    IEnumerator AudioEffectVolumCheck()
    {
        while (isSetting)
        {
            if (isBgmMute == true)
            {
                backgroundMusic.mute = false;
            }
            else
            {
                backgroundMusic.mute = true;
            }

            if (isSfxMute == true)
            {
                uiButtonSound.mute = false;
                environmentSound.mute = false;
            }
            else
            {
                uiButtonSound.mute = true;
                environmentSound.mute = true;
            }

            backgroundMusic.volume = saveMusicVol;
            uiButtonSound.volume = saveSoundVol;
            environmentSound.volume = saveSoundVol;
            yield return WaitForUnscaledSeconds(0.01f);
        }
    }

    /// <summary>
    /// With the 0.01 s used above, this usually ends after one frame, since a single frame's
    /// unscaled delta already exceeds that.
    /// </summary>
    IEnumerator WaitForUnscaledSeconds(float duration)
    {
        float currentTime = 0f; // 현재까지의 경과 시간
        while (currentTime < duration)
        {
            yield return null; // 다음 프레임까지 대기
            currentTime += Time.unscaledDeltaTime; // 시간 정지 상태에서 경과 시간 추가
        }
    }

    /// <summary>
    /// Lowers the music volume by 0.2 every 0.1 s down to 0. From 1.0 that takes roughly five
    /// steps, about 0.4 s. It also refreshes saveMusicVol from PlayerPrefs.
    /// </summary>
    IEnumerator FadeOutOfSoundCtrl()
    {
        saveMusicVol = PlayerPrefs.GetFloat("saveMusicVol");

        while (backgroundMusic.volume >= 0)
        {
            backgroundMusic.volume -= 0.2f;

            if (backgroundMusic.volume <= 0)
            {
                backgroundMusic.volume = 0;
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Raises the volume by 0.2 every 0.1 s until it reaches the saved music level, then pins it
    /// there. From 0 toward 1.0 that takes about five steps. If the volume starts at the saved
    /// level, the first step caps it and the loop ends. If it starts above that level, the loop
    /// doesn't run and the volume is left as it is.
    /// </summary>
    IEnumerator FadeInOfSoundCtrl()
    {
        saveMusicVol = PlayerPrefs.GetFloat("saveMusicVol");

        while (backgroundMusic.volume <= saveMusicVol)
        {
            backgroundMusic.volume += 0.2f;

            if (backgroundMusic.volume >= saveMusicVol)
            {
                backgroundMusic.volume = saveMusicVol;
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Copies the popup's sliders and toggles into the fields and into PlayerPrefs, with each
    /// toggle's isOn going straight into its flag. PopupUICtrl.instance must exist.
    /// PlayerPrefs.Save writes the values to disk right away.
    /// </summary>
    public void SaveAudioPrefabs()
    {
        saveSoundVol = PopupUICtrl.instance.soundSlider.value;
        saveMusicVol = PopupUICtrl.instance.musicSlider.value;
        isSfxMute = PopupUICtrl.instance.soundToggle.isOn;
        isBgmMute = PopupUICtrl.instance.musicToggle.isOn;

        PlayerPrefs.SetFloat("saveSoundVol", saveSoundVol);
        PlayerPrefs.SetFloat("saveMusicVol", saveMusicVol);
        PlayerPrefs.SetString("soundMute", isSfxMute.ToString());
        PlayerPrefs.SetString("musicMute", isBgmMute.ToString());
        PlayerPrefs.Save();
    }
}
