// Stand-ins for the analytics, interstitial and Android plumbing the game calls (ModuleManager, EventHelper,
// AndroidHelper): they log, show nothing and answer defaults.
using UnityEngine;

public class ModuleManager
{
    static ModuleManager m_instance;

    public static ModuleManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ModuleManager();
            }
            return m_instance;
        }
    }

    public void EnterModule(string moduleName, bool showAd = false)
    {
        Debug.Log("EnterModule: " + moduleName + (showAd ? " (interstitial asked)" : ""));
    }
}

public static class EventHelper
{
    public static void sendEventByScene(string sceneName)
    {
        Debug.Log("Event: scene " + sceneName);
    }
}

public static class AndroidHelper
{
    public static AndroidJavaClass getIapManagerAndroidObject()
    {
        return new AndroidJavaClass("com.iap.IapManager");
    }
}
