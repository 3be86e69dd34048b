/*
 * Plays music and sound effects through one audio mixer, reading and writing its exposed
 * parameters MusicVolume, SFXVolume, MusicLowPass and SFXLowPass. Start records the mixer's music
 * and SFX levels as the maxima that volume setting and muting scale toward. A playlist of several
 * tracks runs from Update: WaitForMusicInPlaylist counts time into the current track and starts a
 * fade-out just before it ends, and the fade's callback plays and fades in the next track. Every
 * fade is a coroutine that steps once per frame with a timer running from 0 to 1 over the fade
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
public class AudioController : CalletorSingleton<AudioController>
{
    [Tooltip("The Audio Mixer")]
    [SerializeField]
    private AudioMixer _MasterMixer;

    [Tooltip("Should the music playlist be shuffled?")]
    [SerializeField]
    private bool _ShuffleMusic;

    //Connstants
    private const float LOW_PASS_MAX_CUT_OFF = 22000;
    private const float LOW_PASS_FORGIVENESS = 100; //This is a value used for accuracy
    private const float MAX_MUSIC_VOLUME = 1;
    private const float MIN_MUSIC_VOLUME = 0;
    private const float MIN_VOLUME_DB = -80;


    //Private fields
    private float savedMaxVolume;
    private bool mMusicInterrupted;

    /// <summary>
    /// The source that the playlist timer measures and the current-source fades act on.
    /// StopAllMusic and WaitForMusicInPlaylist use it directly, so StartMusicPlaylist or PlayMusic
    /// must set it before they run.
    /// </summary>
    private AudioSource mCurrentMusic;
    private CalletorAudioBase mGameSpecificAudio;
    private List<AudioSource> mCurrentMusicPlaylist;

    /// <summary>
    /// Mixer levels in dB read in Start, used as the full-volume targets for SetMusicVolume,
    /// SetSFXVolume and the mute toggles.
    /// </summary>
    private float mMaxMusicVolume;
    private float mMaxSFXVolume;

    private float mCurrentMusicVolume;
    private float mCurrentSFXVolume;

    private int mCurrentMusicID;

    /// <summary>
    /// True only while a playlist of two or more tracks is running. Update advances tracks only
    /// while it is set, and StopAllMusic and ForceQuitPlaylist clear it.
    /// </summary>
    private bool mPlaylistIsRunning;
    private Coroutine mLastMusicWait;
    private float mWaitTimer;
    private bool mWaitingForNextSongInPlaylist;

    //Serialized Fields
    [Tooltip("Time it takes for Music to fade in/out")]
    [SerializeField]
    private float _MusicFadeTime = 1.0f; //in seconds

    [Tooltip("Time it takes for SFX to fade in/out")]
    [SerializeField]
    private float _SFXFadeTime = 1.0f; //in seconds

    [Tooltip("Time it takes for the low pass filter to fade in/out")]
    [SerializeField]
    private float _LowPassFadeTime = 1.0f; //in seconds

    private bool mWaitForSaveData = true;


    //Public Functions
    public T GetTitleSpecificAudioHandler<T>()
    {
        // Converts the CalletorAudioBase component found in Awake to T. If Convert.ChangeType
        // throws InvalidCastException, the error is logged and default(T) is returned, which is
        // null for a reference type.
        try
        {
            return (T)Convert.ChangeType(mGameSpecificAudio, typeof(T));
        }
        catch (InvalidCastException e)
        {
            Debug.LogError("InvalidCastException - GetTitleSpecificAudioHandler() \n " + e);
            return default(T);
        }
    }

    public List<AudioSource> CurrentMusicPlaylist
    {
        get
        {
            return mCurrentMusicPlaylist;
        }
    }


    protected override void Awake()
    {
        base.Awake();

        //Find out game specific audio script
        if (GetComponent<CalletorAudioBase>() != null)
        {
            mGameSpecificAudio = GetComponent<CalletorAudioBase>();
        }
        else
        {
            Debug.LogWarning("No game specific audio added!");
        }
    }


    /// <summary>
    /// Reads the levels set on the mixer asset as the maxima, then puts the music low-pass at its
    /// 22000 Hz top cut-off so the filter starts fully open.
    /// </summary>
    private void Start()
    {
        //Get values set max volume for time we mute and unmute music, unmute the level to the max value just incase             
        _MasterMixer.GetFloat("MusicVolume", out mMaxMusicVolume);
        _MasterMixer.GetFloat("SFXVolume", out mMaxSFXVolume);
        _MasterMixer.SetFloat("MusicLowPass", LOW_PASS_MAX_CUT_OFF);
    }


    private void Update()
    {
        WaitForMusicInPlaylist();
    }


    public void SetMusicVolume(float volume)
    {
        // Passes the 0..1 input through volume*(2-volume), an ease-out curve, before interpolating
        // in dB. For example, 0.5 becomes 0.75, and with a maximum of 0 dB that gives Lerp(-80, 0,
        // 0.75) = -20 dB. Inputs 0 and 1 give -80 dB and the stored maximum.
        _MasterMixer.SetFloat("MusicVolume", Mathf.Lerp(MIN_VOLUME_DB, mMaxMusicVolume, volume * (2 - volume)));
    }


    public void SetMusicSourceVolume(AudioSource source, float volume)
    {
        if (source == null)
            return;

        source.volume = volume;
    }


    public void FadeInLowPass(float frequencyToFadeTo)
    {
        StartCoroutine(FadeInLowPassRoutine(frequencyToFadeTo));
    }


    public void FadeOutLowPass()
    {
        StartCoroutine(FadeOutLowPassRoutine());
    }


    public void SetLowPassFrequency(float f)
    {
        _MasterMixer.SetFloat("SFXLowPass", f);
    }


    public void FadeInSFX(AudioSource source)
    {
        StartCoroutine(FadeInSFXRoutine(source));
    }


    public void FadeOutSFX(AudioSource source)
    {
        StartCoroutine(FadeOutSFXToVolumeRoutine(source, 0));
    }


    public void FadeOutSFXToVolume(AudioSource source, float volume)
    {
        StartCoroutine(FadeOutSFXToVolumeRoutine(source, volume));
    }


    public void SetSFXVolume(float volume)
    {
        _MasterMixer.SetFloat("SFXVolume", Mathf.Lerp(MIN_VOLUME_DB, mMaxSFXVolume, volume * (2 - volume)));
    }


    public void SetSFXSourceVolume(AudioSource source, float volume)
    {
        source.volume = volume;
    }


    public void StartMusicPlaylist(List<AudioSource> playlist)
    {
        // A second call while a playlist runs is ignored, so switching playlists needs
        // StopAllMusic or ForceQuitPlaylist first.
        if (mPlaylistIsRunning)
            return;

        mCurrentMusicPlaylist = playlist;

        // A single track loops on its own and leaves mPlaylistIsRunning false, so Update never
        // schedules a change. The list must hold at least one source.
        if (playlist.Count < 2)
        {
            mCurrentMusicPlaylist[0].loop = true;
            mCurrentMusicPlaylist[0].Play();
            mCurrentMusic = mCurrentMusicPlaylist[0];
            FadeInCurrentMusicSource();
        }
        else
        {
            mPlaylistIsRunning = true;
            mWaitingForNextSongInPlaylist = true;

            mWaitTimer = 0.0f;

            if (_ShuffleMusic)
            {
                // Random.Range with int arguments excludes the upper bound, so the start index is
                // 0 to Count-1. From there the order is sequential.
                mCurrentMusicID = UnityEngine.Random.Range(0, playlist.Count);
            }
            else
            {
                mCurrentMusicID = 0;
            }

            mCurrentMusic = mCurrentMusicPlaylist[mCurrentMusicID];
            mCurrentMusic.Play();
            FadeInCurrentMusicSource();
            mWaitingForNextSongInPlaylist = false;
        }        
    }


    public void PlayMusic(AudioSource source)
    {
        mCurrentMusic = source;
    }


    public void StopAllMusic()
    {
        mPlaylistIsRunning = false;
        mCurrentMusic.Stop();
    }


    public void PlaySFX(AudioSource source)
    {
        source.Play();
    }


    public void StopSFX(AudioSource source)
    {
        source.Stop();
    }


    /// <summary>
    /// Saves the music level before silencing it, because FadeInMusicMixerRoutine later restores
    /// savedMaxVolume; reversing the two steps would save -80 dB and the music would stay silent.
    /// An effect that interrupts before the music has come back keeps the level saved first.
    /// The music drops at once and fades back once the effect's clip length has passed.
    /// </summary>
    public void InterruptMusicForSFX(AudioSource source)
    {
        //Save the volume
        if (!mMusicInterrupted)
            _MasterMixer.GetFloat("MusicVolume", out savedMaxVolume);
        mMusicInterrupted = true;

        //Fade out Music Mixer
        _MasterMixer.SetFloat("MusicVolume", MIN_VOLUME_DB);

        //Play SFX
        PlaySFX(source);

        //On SFX Finish, Fade In Music Mixer
        StartCoroutine(WaitForAudio(source, FadeInMusicMixer));
    }


    public void WaitForOnComplete(AudioSource source, Action OnComplete)
    {
        StartCoroutine(WaitForAudio(source, OnComplete));
    }


    public void FadeInMusicMixer()
    {
        StartCoroutine(FadeInMusicMixerRoutine());
    }


    public void FadeOutMusicMixer()
    {
        StartCoroutine(FadeOutMusicMixerRoutine());
    }


    public void FadeInCurrentMusicSource()
    {
        StartCoroutine(FadeInMusicSourceRoutine(mCurrentMusic));
    }


    public void FadeOutCurrentMusicSource()
    {
        if (mCurrentMusic == null)
            return;

        StartCoroutine(FadeOutMusicSourceRoutine(mCurrentMusic));
    }


    /// <summary>
    /// Any level below the stored maximum, including a partial one set by SetMusicVolume, counts as
    /// muted and is raised to full. Only a level at or above the maximum is muted to -80 dB.
    /// </summary>
    public void ToggleMuteMusic()
    {
        float value;
        //Get the current volume.
        _MasterMixer.GetFloat("MusicVolume", out value);
        if (value < mMaxMusicVolume)
        {
            _MasterMixer.SetFloat("MusicVolume", mMaxMusicVolume);
        }
        else
        {
            _MasterMixer.SetFloat("MusicVolume", MIN_VOLUME_DB);
        }
    }


    public void ToggleMuteSFX()
    {
        float value;
        //Get the current volume.
        _MasterMixer.GetFloat("SFXVolume", out value);
        if (value < mMaxSFXVolume)
        {
            _MasterMixer.SetFloat("SFXVolume", mMaxSFXVolume);
        }
        else
        {
            _MasterMixer.SetFloat("SFXVolume", MIN_VOLUME_DB);
        }
    }


    public void ForceQuitPlaylist()
    {
        mPlaylistIsRunning = false;
    }


    //Private Functions
    void PlayNextInCurrentMusicPlaylist()
    {
        if (!mPlaylistIsRunning)
            return;

        mWaitTimer = 0.0f;

        // Wraps to the start: with three tracks, index 2 becomes 3, which is past Count-1, so it
        // resets to 0.
        mCurrentMusicID++;

        if (mCurrentMusicID > mCurrentMusicPlaylist.Count - 1)
            mCurrentMusicID = 0;

        mCurrentMusic.Stop();

        mCurrentMusic = mCurrentMusicPlaylist[mCurrentMusicID];
        mCurrentMusic.Play();

        StartCoroutine(FadeInMusicSourceRoutine(mCurrentMusic));

        mWaitingForNextSongInPlaylist = false;
    }


    void WaitForMusicInPlaylist()
    {
        if (!mPlaylistIsRunning || mWaitingForNextSongInPlaylist)
        {
            mWaitTimer = 0.0f;
            return;
        }

        // Starts the fade-out one fade time before the clip ends so that the fade finishes with
        // the clip. With a 180 s clip and a 1 s fade, the switch begins once 179 s have been
        // counted. The count uses scaled Time.deltaTime, not the source's playback position.
        if (mWaitTimer < mCurrentMusic.clip.length - _MusicFadeTime)
        {
            mWaitTimer += Time.deltaTime;
        }
        else
        {
            // Setting the flag stops this branch from firing again on every frame while the fade
            // runs. The fade's callback, PlayNextInCurrentMusicPlaylist, clears it once the next
            // track is playing.
            mWaitingForNextSongInPlaylist = true;
            StartCoroutine(FadeOutMusicSourceRoutine(mCurrentMusic, PlayNextInCurrentMusicPlaylist));
        }
    }

    void LoadSaveData()
    {
        SetMusicVolume(mCurrentMusicVolume);

        SetSFXVolume(mCurrentSFXVolume);
    }


    /// <summary>
    /// Dividing deltaTime by the fade time makes the timer reach 1 after _MusicFadeTime seconds,
    /// which is about 60 frames at 60 fps for a 1 s fade. The volume falls linearly from 1 to 0.
    /// The callback runs before this source is stopped, so in a playlist the next track has already
    /// started by then. A source that has become the current music again meanwhile is not stopped.
    /// </summary>
    IEnumerator FadeOutMusicSourceRoutine(AudioSource source, Action OnCompleteAction = null)
    {
        float timer = 0.0f;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _MusicFadeTime;

            SetMusicSourceVolume(source, Mathf.Lerp(MAX_MUSIC_VOLUME, MIN_MUSIC_VOLUME, timer));

            yield return new WaitForEndOfFrame();
        }

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();

        if (source != mCurrentMusic)
            source.Stop();
    }


    IEnumerator FadeInMusicSourceRoutine(AudioSource source, Action OnCompleteAction = null)
    {
        if (!source.isPlaying)
            source.Play();

        float timer = 0.0f;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _MusicFadeTime;

            SetMusicSourceVolume(source, Mathf.Lerp(MIN_MUSIC_VOLUME, MAX_MUSIC_VOLUME, timer));

            yield return new WaitForEndOfFrame();
        }

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator FadeInMusicMixerRoutine(Action OnCompleteAction = null)
    {
        float volume = MIN_VOLUME_DB;

        float timer = 0.0f;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _MusicFadeTime;

            // Each frame moves the level by the fraction timer of the distance still left, not of
            // the whole range, so the rise is front-loaded. With timer at 0.5, going from -80
            // toward 0 dB, the level jumps to -40 dB.
            volume = Mathf.Lerp(volume, savedMaxVolume, timer);

            _MasterMixer.SetFloat("MusicVolume", volume);

            yield return new WaitForEndOfFrame();
        }

        _MasterMixer.SetFloat("MusicVolume", savedMaxVolume);
        mMusicInterrupted = false;

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator FadeOutMusicMixerRoutine(Action OnCompleteAction = null)
    {
        float volume = MIN_VOLUME_DB;

        float timer = 0.0f;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _MusicFadeTime;

            volume = Mathf.Lerp(mMaxMusicVolume, MIN_VOLUME_DB, timer);

            _MasterMixer.SetFloat("MusicVolume", volume);

            yield return new WaitForEndOfFrame();
        }

        _MasterMixer.SetFloat("MusicVolume", MIN_VOLUME_DB);

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator FadeOutSFXToVolumeRoutine(AudioSource source, float volume, Action OnCompleteAction = null)
    {
        float timer = 0.0f;
        if (source.volume == volume)
            yield return null;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _SFXFadeTime;

            // The source is checked every frame because it may be destroyed while the fade runs,
            // and a destroyed UnityEngine.Object compares equal to null. Lerping from the current
            // volume gives the same front-loaded easing as the mixer fade.
            if (source != null)
                SetSFXSourceVolume(source, Mathf.Lerp(source.volume, volume, timer));

            yield return new WaitForEndOfFrame();
        }

        if (source != null)
            source.volume = volume;

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator FadeInSFXRoutine(AudioSource source, Action OnCompleteAction = null)
    {
        float timer = 0.0f;
        if (source.volume == 1)
            yield return null;

        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _SFXFadeTime;

            if (source != null)
                SetSFXSourceVolume(source, Mathf.Lerp(source.volume, 1, timer));

            yield return new WaitForEndOfFrame();
        }

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator FadeInLowPassRoutine(float frequencyToFadeTo, Action OnCompleteAction = null)
    {
        float lowPass = LOW_PASS_MAX_CUT_OFF;

        float timer = 0.0f;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _MusicFadeTime;

            // Uses the same remaining-distance easing, starting from the 22000 Hz maximum rather
            // than the mixer's current cut-off, and runs for _MusicFadeTime.
            lowPass = Mathf.Lerp(lowPass, frequencyToFadeTo, timer);

            _MasterMixer.SetFloat("MusicLowPass", lowPass);

            yield return new WaitForEndOfFrame();
        }

        _MasterMixer.SetFloat("MusicLowPass", frequencyToFadeTo);

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator FadeOutLowPassRoutine(Action OnCompleteAction = null)
    {
        float lowPass;

        // Starts from the mixer's current cut-off, so it can follow a FadeInLowPass or a direct
        // setting.
        _MasterMixer.GetFloat("MusicLowPass", out lowPass);

        float timer = 0.0f;
        while (timer < 1.0f)
        {
            timer += Time.deltaTime / _MusicFadeTime;

            lowPass = Mathf.Lerp(lowPass, LOW_PASS_MAX_CUT_OFF, timer);

            _MasterMixer.SetFloat("MusicLowPass", lowPass);

            yield return new WaitForEndOfFrame();
        }

        _MasterMixer.SetFloat("MusicLowPass", LOW_PASS_MAX_CUT_OFF);

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }


    IEnumerator WaitForAudio(AudioSource source, Action OnCompleteAction = null)
    {
        float timer = 0.0f;

        // Counts scaled frame time up to the clip length, so a changed timeScale stretches the
        // wait, and whether the source is actually still playing is never checked.
        while (timer < source.clip.length)
        {
            timer += Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        if (OnCompleteAction != null)
            OnCompleteAction.Invoke();
    }
}
