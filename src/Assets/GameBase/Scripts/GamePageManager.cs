/*
 * Base class for game pages: it listens to ad events, moves on from the loading screen and plays
 * short sound clips. Start subscribes to the interstitial show and remove events and stores the
 * instance in the static gamePageInstance, and OnDestroy unsubscribes them, so subclasses that
 * override either must call base. After preloading, RemoveLoading waits for the current Loading
 * screen to report its removal, or goes on at once if there is none, and then calls the
 * OnLoadingRemoved hook. The sound methods share one AudioSource that is added on first use, and a
 * counter that limits PlayRandomSound to one clip per randCount calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告显示后，重置时间。
/// </summary>
public abstract class GamePageManager : BasePageManager
{
    [Header("Particles")]
    public ParticleSystem levelfinishParticle;
    public ParticleSystem togetherParticle;
    public ParticleSystem quanpingParticle;
    public ParticleSystem quanpingsmallParticle;

    /// <summary>
    /// 是否完成了第一步
    /// </summary>
    [HideInInspector]
    public bool STEP_1 = false;
    /// <summary>
    /// 是否完成了第二步
    /// </summary>
    [HideInInspector]
    public bool STEP_2 = false;
    /// <summary>
    /// 是否完成了第三步
    /// </summary>
    [HideInInspector]
    public bool STEP_3 = false;
    /// <summary>
    /// 是否完成了第四步
    /// </summary>
    [HideInInspector]
    public bool STEP_4 = false;
    /// <summary>
    /// 是否完成了第五步
    /// </summary>
    [HideInInspector]
    public bool STEP_5 = false;

    /// <summary>
    /// Holds whichever GamePageManager ran Start most recently, so other code can reach the active
    /// page through this static.
    /// </summary>
    public static GamePageManager gamePageInstance;
    /// <summary>
    /// Holds the show time while an interstitial is up, then the elapsed seconds after removal,
    /// e.g. shown at 120.0 and removed at 135.5 gives 15.5; realtimeSinceStartup is not affected by
    /// Time.timeScale.
    /// </summary>
    private float gameTime;

    AudioSource m_soundAudio;

    /// <summary>
    /// Resources paths that the random-sound methods pick from; SetSounds replaces the whole array.
    /// </summary>
    protected string[] sounds = new string[] { "common 1", "common 2", "common 3", "common 4", "common 5", "common 6", "common 7", "common 8", "common 9" };
    /// <summary>
    /// Index of the last randomly picked clip, -1 before the first pick, so the next pick can avoid
    /// repeating it.
    /// </summary>
    int m_soundIndex = -1;
    protected int randCount = 3;
    /// <summary>
    /// Running throttle counter; it starts equal to randCount so the very first PlayRandomSound
    /// call wraps it to 0 and plays.
    /// </summary>
    int m_randCount = 3;
    protected override void Start()
    {
        base.Start();
        // These subscriptions are removed in OnDestroy; a subclass that skips base.Start or
        // base.OnDestroy breaks that pairing.
        PluginManager.Instance.OnAdsShowHandler += OnAdsShowHandler;
        PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemoveHandler;
        gamePageInstance = this;
    }

    private void OnAdsShowHandler(AdType at)
    {
        // Only interstitial ads are timed; other ad types are ignored by both handlers.
        if (at == AdType.InterAd)
        {
            gameTime = Time.realtimeSinceStartup;
            Debug.Log("广告开始加载，TimeScale变成0=======================");
        }
    }

    private void OnAdsRemoveHandler(AdType at)
    {
        if (at == AdType.InterAd)
        {
            // Turns the stored start stamp into a duration, which relies on the show event having
            // arrived first.
            gameTime = Time.realtimeSinceStartup - gameTime;
            
            Debug.Log("广告开始加载，TimeScale变成1=======================" + gameTime);
        }
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
        RemoveLoading();
    }

    protected override void displayPreLoadTextures()
    {
        base.displayPreLoadTextures();
    }

    protected void RemoveLoading()
    {
        // With a loading screen present, the hook waits for its OnRemoved event; otherwise it runs
        // at once, so OnLoadingRemoved is reached on both paths.
        if (Loading.current)
        {
            Loading.current.OnRemoved += delegate (Loading loading) {
                OnLoadingRemoved();
            };
            Loading.current.Remove();
        }
        else
        {
            OnLoadingRemoved();
        }
    }

    protected virtual void OnLoadingRemoved()
    {

    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {
    }
    AudioSource soundAudio
    {
        get
        {
            // Added on first access and reused afterwards; loop and playOnAwake are off so clips
            // played through PlayOneShot play once. Unity's bool check also treats a destroyed
            // component as missing, so a new one is added in that case.
            if (!(this.m_soundAudio))
            {
                this.m_soundAudio = gameObject.AddComponent<AudioSource>();
                this.m_soundAudio.loop = false;
                this.m_soundAudio.playOnAwake = false;
            }
            return this.m_soundAudio;
        }
    }



    /// <summary>
    /// 设置随机播放的声音列表
    /// </summary>
    /// <param name="snd"></param>
    public void SetSounds(string[] snd)
    {
        sounds = snd;
    }

    public void ResetSoundRandCount()
    {
        // Setting the counter to randCount makes the next PlayRandomSound call wrap to 0 and play.
        m_randCount = randCount;
    }
    /// <summary>
    /// 隨機播放Random.Range(min,max)
    /// </summary>
    public void PlayRandomSound()
    {
        // With randCount 3 the counter runs 4→0 (play), 1, 2, 3→0 (play), so one clip plays per
        // three calls; PlayAudio and PlayRandomSoundImmediately also advance it and so shift the
        // cycle.
        m_randCount++;
        if (m_randCount >= randCount)
        {
            m_randCount = 0;
        }
        if (m_randCount == 0)
        {
            // Rolls again until the index differs from the last one; the Length <= 1 test lets a
            // single-entry array repeat its only clip instead of looping forever.
            while (true)
            {
                int a = UnityEngine.Random.Range(0, sounds.Length);
                if (m_soundIndex != a || sounds.Length <= 1)
                {
                    m_soundIndex = a;
                    break;
                }
            }
            // The clip is loaded on every call, and PlayOneShot lets it overlap anything still
            // playing on the shared source.
            AudioClip clip = Resources.Load<AudioClip>(sounds[m_soundIndex]);
            soundAudio.PlayOneShot(clip, 1);
        }

    }
    /// <summary>
    /// 隨機播放Random.Range(min,max)
    /// </summary>
    public void PlayRandomSoundImmediately()
    {
        // Always plays, but still advances the counter, which moves PlayRandomSound's next playing
        // call.
        m_randCount++;
        while (true)
        {
            int a = UnityEngine.Random.Range(0, sounds.Length);
            if (m_soundIndex != a || sounds.Length <= 1)
            {
                m_soundIndex = a;
                break;
            }
        }
        AudioClip clip = Resources.Load<AudioClip>(sounds[m_soundIndex]);
        soundAudio.PlayOneShot(clip, 1);
    }
    public void PlayAudio(string path,bool addRandomCount=true)
    {
        // When set, a directly played clip counts toward the next random-sound slot.
        if (addRandomCount)
        {
            m_randCount++;
        }
        AudioClip clip = Resources.Load<AudioClip>(path);
        soundAudio.PlayOneShot(clip, 1);
    }
    public void StopSound()
    {
        soundAudio.Stop();
    }

    protected override void OnDestroy()
    {
        PluginManager.Instance.OnAdsShowHandler -= OnAdsShowHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemoveHandler;
        base.OnDestroy();
    }
}
