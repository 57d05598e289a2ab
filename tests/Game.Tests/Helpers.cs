/*
 * Shared base classes for the game's xUnit tests. GameTest prepares each test by resetting the
 * simulated UnityPlayer, pointing persistent data at a new temp folder, clearing the ad and
 * mini-shop flags and registering scenes. Dispose gathers the exceptions the player recorded,
 * resets again, deletes the folder, and only then fails the test if any errors were seen. DishTest
 * adds navigation over a dish scene's Module/Steps hierarchy: opening or skipping the intro,
 * activating a step, tapping Next with set waits, and reading menu ticks. The assembly attribute
 * runs tests one after another, because all of this goes through static state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder per test instance keeps saved data written by one test from being read by the
    /// next.
    /// </summary>
    readonly string m_dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        UnityPlayer.Reset();
        UnityPlayer.persistentDataPath = m_dataPath;
        GameData.instance.isShowAd = false;
        MiniShopLayer.isOpen = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        // The errors are copied before Reset so the assertion sees what this test raised.
        // Asserting last lets the reset and the folder deletion run even when the assertion fails.
        Exception[] errors = UnityPlayer.exceptions.ToArray();
        UnityPlayer.Reset();
        if (Directory.Exists(m_dataPath))
        {
            Directory.Delete(m_dataPath, true);
        }
        Assert.Empty(errors);
    }

    protected static string ActiveScene
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    protected static bool IsPlaying(string sound)
    {
        foreach (AudioSource source in AudioManager.Instance.GetComponentsInChildren<AudioSource>())
        {
            if (source.name == sound && source.isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    protected static bool Logged(string text)
    {
        return UnityPlayer.log.Exists(line => line.Contains(text));
    }
}

public abstract class DishTest : GameTest
{
    readonly string m_scene;
    /// <summary>
    /// These are the seconds to wait before and after tapping Next. OmeletteTests passes 1 and 0.5;
    /// the defaults are 0 and 1.
    /// </summary>
    readonly float m_beforeNext;
    readonly float m_afterNext;

    protected DishTest(string scene, float beforeNext = 0f, float afterNext = 1f)
    {
        m_scene = scene;
        m_beforeNext = beforeNext;
        m_afterNext = afterNext;
    }

    protected static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    protected static Transform Steps
    {
        get { return Find("Module").transform.Find("Steps"); }
    }

    protected static GameObject Item(string path)
    {
        return Steps.Find(path).gameObject;
    }

    protected static GameObject Item(int step, string path)
    {
        return Item("Step" + step + "/" + path);
    }

    protected static GameObject Step(int n)
    {
        return Item("Step" + n);
    }

    protected void Open()
    {
        UnityPlayer.StartScene(m_scene);
        UnityPlayer.Run(0.5f);
    }

    protected void SkipIntro()
    {
        UnityPlayer.StartScene(m_scene);
        UnityPlayer.Frame();
        // Hiding the intro after one frame lets a test jump straight to a later step through
        // Begin.
        Step(0).SetActive(false);
    }

    protected static Transform Begin(int n)
    {
        Step(n).SetActive(true);
        // One second lets the newly activated step run its entry animations before the test acts
        // on it.
        UnityPlayer.Run(1f);
        return Step(n).transform;
    }

    protected Transform StartAt(int n)
    {
        SkipIntro();
        return Begin(n);
    }

    protected static void WatchVideo()
    {
        Player.Tap("Canvas/MiniShopLayer(Clone)/root/btnVideo");
        // Approving the ad by hand counts as a finished view, and the 1.1 s run gives the reward
        // time to apply.
        Find("Canvas/RewardAds(Clone)").GetComponent<RewardAds>().ApproveVideo();
        UnityPlayer.Run(1.1f);
    }

    protected static void Hold(GameObject tool, Vector3 to)
    {
        Player.Press(tool.transform.position);
        Player.MoveTo(to);
    }

    protected void Next()
    {
        // A zero wait skips the run, so the default tap happens at once.
        if (m_beforeNext > 0f)
        {
            UnityPlayer.Run(m_beforeNext);
        }
        Player.Tap("Canvas/GameUI/Btn_Next");
        UnityPlayer.Run(m_afterNext);
    }

    protected static bool Ticked(string ingredient)
    {
        return Find("Canvas").transform.Find("MenuLayer/ingredientsGroup/" + ingredient + "/right").gameObject.activeSelf;
    }
}
