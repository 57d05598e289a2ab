using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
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
