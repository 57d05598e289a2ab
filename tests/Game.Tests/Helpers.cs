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
        Scenes.Register();
    }

    public void Dispose()
    {
        UnityPlayer.Reset();
        if (Directory.Exists(m_dataPath))
        {
            Directory.Delete(m_dataPath, true);
        }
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

    protected static void Press(Vector3 world)
    {
        UnityPlayer.PointerDown(UnityPlayer.WorldToScreen(world));
        UnityPlayer.Frame();
    }

    protected static void Release()
    {
        UnityPlayer.PointerUp();
        UnityPlayer.Frame();
    }

    protected static void Tap(Vector3 world)
    {
        Press(world);
        Release();
    }

    protected static void Tap(GameObject go)
    {
        Tap(go.transform.position);
    }

    protected static void Tap(string path)
    {
        Tap(GameObject.Find(path));
    }

    protected static void MoveTo(Vector3 world, int steps = 8)
    {
        Vector2 from = Input.mousePosition;
        Vector2 to = UnityPlayer.WorldToScreen(world);
        for (int i = 1; i <= steps; i++)
        {
            UnityPlayer.PointerMove(Vector2.Lerp(from, to, (float)i / steps));
            UnityPlayer.Frame();
        }
    }

    protected static void Drag(Vector3 from, Vector3 to)
    {
        Press(from);
        MoveTo(to);
        Release();
    }
}
