/*
 * Drives a scripted play-through: it resets the player and registers every scene builder. It then
 * starts the launch scene and alternates simulated taps on UI object paths with runs lasting the
 * given number of seconds.
 */
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        UnityPlayer.Reset();
        Scenes.Register();
        UnityPlayer.StartScene("LaunchScene");
        UnityPlayer.Run(7f);
        Player.Tap("Canvas/GameUI/Btn_Start");
        UnityPlayer.Run(3f);
        Player.Tap("Canvas/itemScroll/Content/omelette");
        UnityPlayer.Run(46f);
        Player.Tap("Canvas/GameUI/Btn_Play");
        UnityPlayer.Run(3f);
        Player.Tap("Canvas/GameUI/Btn_Home");
        UnityPlayer.Run(3f);
    }
}
