using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        UnityPlayer.Reset();
        Scenes.Register();
        UnityPlayer.StartScene("LaunchScene");
        UnityPlayer.Run(6f);
    }
}
