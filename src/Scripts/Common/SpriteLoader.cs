/*
 * Loads a texture either at once from Resources or through WWW from the streaming assets folder,
 * and hands it to a callback from inside a coroutine. The second overload turns the texture into a
 * sprite centred on its pivot and sets it on the target's SpriteRenderer. Nothing happens until
 * the caller runs the returned enumerator, for example with StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public static class SpriteLoader
{
    public enum ResourceType
    {
        Resources,
        StreamingAssets
    }

    public static IEnumerator LoadTexture(ResourceType type, string path, Action<Texture2D> done)
    {
        if (type == ResourceType.Resources)
        {
            done(Resources.Load<Texture2D>(path));
            yield break;
        }
        WWW www = new WWW(FileUtil.streamingAssetPath + path);
        yield return www;
        done(www.texture);
        www.Dispose();
    }

    public static IEnumerator LoadTexture(ResourceType type, string path, GameObject target, Action done)
    {
        return LoadTexture(type, path, tex =>
        {
            // The rect covers the whole texture, and the pivot of one half on each axis is its
            // centre.
            target.GetComponent<SpriteRenderer>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
            done();
        });
    }
}
