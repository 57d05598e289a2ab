/*
 * Keeps unlock state and small play records in PlayerPrefs. loadData copies four stored flags into
 * private fields, the read-only properties expose them, and each set method updates both the field
 * and the stored key. Islocked decides whether an item is still locked: it checks the content
 * flags first, then the record kept under the caller's lockId, which SaveToolUnlock writes as
 * either a one-time marker or a minute timestamp. It also stores a rate-us flag and a
 * level-completion counter, which SelectController reads.
 */
using UnityEngine;
using System;

public class UnlockManager
{

    public enum UnlockContent
    {
        None,
        UnlockDecoration,
        UnlockFood,
    }

    public enum UnLockType
    {
        None,
        UnLockCoin,
        UnLockVideo,
        UnLockIap,
        UnLockAds,
        UnLockFree,
    }

    public enum UnLockTime
    {
        None,
        UnLockOnce,
        UnLockInTime,
    }
    #region
    private bool m_isDecorationUnlocked = false;
    public static string full_version = "full_version";
    public static string all_content = "all_content";
    public static string all_level = "all_level";
    public static string no_ads = "no_ads";
    private bool m_isFoodUnlocked = false;
    private bool m_isAdsUnlocked = false;
    private bool m_isAllUnlocked = false;
    public const string EVENT_UNLOCK_DECORATION = "event_unlock_decoration";
    public const string EVENT_UNLOCK_FOOD = "event_unlock_food";
    public const string EVENT_UNLOCK_ADS = "event_unlock_ads";
    public const string EVENT_UNLOCK_ALL = "event_unlock_all";
	public const string EVENT_UNLOCK_1_SCENE = "event_unlock_omelette";
	public const string EVENT_UNLOCK_2_SCENE = "event_unlock_cornmeal";
	public const string EVENT_UNLOCK_3_SCENE = "event_unlock_friedegg";
	public const string EVENT_UNLOCK_4_SCENE = "event_unlock_waffle";
	public const string EVENT_UNLOCK_5_SCENE = "event_unlock_croissant";

    #endregion
    private static UnlockManager m_instance = null;
    private UnlockManager()
    {


    }

    public void Init()
    {
        loadData();
    }

    #region
    public bool isDecorationUnlocked
    {
        get {
            return m_isDecorationUnlocked;
        }
    }
    public bool isFoodUnlocked
    {
        get {
            return m_isFoodUnlocked;
        }
    }
    public bool isAdsUnlocked
    {
        get {
            return m_isAdsUnlocked;
        }
    }
    public bool isAllUnlocked
    {
        get {
            return m_isAllUnlocked;
        }
    }
    #endregion

    /// <summary>
    /// Init runs on every access, not just on creation, so each use of instance re-reads the four
    /// flags from PlayerPrefs and picks up any changes written to those keys since the last access.
    /// </summary>
    public static UnlockManager instance
    {
        get {
            if (m_instance == null)
            {
                m_instance = new UnlockManager();
            }
            m_instance.Init();
            return m_instance;
        }
    }

    public void loadData()
    {
        // Only a stored 1 counts as unlocked. A missing key reads as 0, and any other value also
        // reads as locked.
        m_isDecorationUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_decoration, 0) == 1 ? true : false;
        m_isFoodUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_food, 0) == 1 ? true : false;
        m_isAdsUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_ads, 0) == 1 ? true : false;
        m_isAllUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_unlockall, 0) == 1 ? true : false;

        Debug.Log("==========iap loadData == " + m_isFoodUnlocked);

    }

    #region
    public void setDecorationUnlocked(bool unlock)
    {
        m_isDecorationUnlocked = unlock;

        if (unlock)
        {
            PlayerPrefs.SetInt(AppConfigs.Iapid_decoration, 1);
        }
        else
        {
            PlayerPrefs.SetInt(AppConfigs.Iapid_decoration, 0);
        }
        PlayerPrefs.Save();


    }

    public void setFoodUnlocked(bool unlock)
    {
        m_isFoodUnlocked = unlock;
        if (unlock)
        {
            PlayerPrefs.SetInt(AppConfigs.Iapid_food, 1);
        }
        else
        {
            PlayerPrefs.SetInt(AppConfigs.Iapid_food, 0);
        }
        PlayerPrefs.Save();

    }

    public void setAdsUnlocked(bool unlock)
    {
        m_isAdsUnlocked = unlock;
		if (unlock)
		{
			PlayerPrefs.SetInt(AppConfigs.Iapid_ads,1);	
		}
		else 
		{
			PlayerPrefs.SetInt(AppConfigs.Iapid_ads,0);
		}
		PlayerPrefs.Save();

    }

    public void setAllUnlocked(bool unlock)
    {
        m_isAllUnlocked = unlock;
        if (unlock)
        {
            PlayerPrefs.SetInt(AppConfigs.Iapid_unlockall, 1);
        }
        else
        {
            PlayerPrefs.SetInt(AppConfigs.Iapid_unlockall, 0);
        }
        PlayerPrefs.Save();

    }

	/// <summary>
	/// Clears only the stored keys. The private fields keep their values until loadData runs again,
	/// which the next instance access does.
	/// </summary>
	public void resetAllUnlocked()
    {
		PlayerPrefs.SetInt(AppConfigs.Iapid_decoration, 0);
		PlayerPrefs.SetInt(AppConfigs.Iapid_food,0);
		PlayerPrefs.SetInt(AppConfigs.Iapid_ads,0);
		PlayerPrefs.SetInt(AppConfigs.Iapid_unlockall,0);
		PlayerPrefs.Save();
    }

    #endregion


    /// <summary>
    /// Returns false (unlocked) as soon as any check passes. An owned content flag or the all flag
    /// wins first. Then a null or empty lockId counts as unlocked. Then the record under lockId is
    /// checked for the given time mode. With UnLockTime.None and a non-empty lockId, the result is
    /// always true (locked).
    /// </summary>
    public bool Islocked(UnlockContent unlockContent, UnLockType unlockType, UnLockTime unlockTime,string lockId)
    {
        Debug.Log("==========iap purchased ==unlockContent " + unlockContent);
        Debug.Log("==========iap purchased ==unlockContent " + m_isFoodUnlocked);
        if (unlockContent == UnlockContent.UnlockDecoration)
        {
            if (m_isDecorationUnlocked==true||m_isAllUnlocked==true)
            {
                Debug.Log("==========iap purchased ==UnlockDecoration");
                return false;
            }
        }
        if (unlockContent == UnlockContent.UnlockFood)
        {
            if (m_isFoodUnlocked==true||m_isAllUnlocked==true)
            {
                Debug.Log("==========iap purchased ==UnlockFood");
                return false;
            }
        }

		Debug.Log("lockId    "+lockId);
		if(string.IsNullOrEmpty(lockId))
		{
			return false;
		}
		Debug.Log("==========unlockTime ==" + unlockTime);
        // For UnLockOnce, the item stays unlocked once SaveToolUnlock has stored 1 under lockId.
        if (unlockTime == UnLockTime.UnLockOnce)
        {

            if (PlayerPrefs.GetInt(lockId, 0) == 1)
            {
                return false;
            }
        }
        else if (unlockTime == UnLockTime.UnLockInTime)
        {
            // DateTime ticks are 100-nanosecond units, so multiplying by 1e-7 gives seconds and
            // dividing by 60 gives whole minutes, matching what SaveToolUnlock stores.
            int nowMin = (int)(DateTime.Now.Ticks * 0.0000001 / 60);
            // If no timestamp is stored, the default is two days (2880 minutes) in the past, so
            // the difference is 2880 and the item reads as locked.
            int savedMin = PlayerPrefs.GetInt(lockId, (int)(nowMin - 2880));
            Debug.Log("====================now ticks!!=====" + DateTime.Now.Ticks);
            Debug.Log("====================now min=====" + nowMin);
            Debug.Log("====================save min======" + savedMin);
            Debug.Log("==========(nowMin-savedMin) ==" + (nowMin - savedMin));
            // An in-time unlock lasts 1440 minutes. With savedMin 1000: at nowMin 2439 the
            // difference is 1439, so the item is unlocked; at 2440 it is locked again.
            if ((nowMin - savedMin) < 24 * 60)
            {
                return false;
            }

        }

        return true;
    }

    /// <summary>
    /// Writes the record that Islocked reads back for the same lockId: 1 for UnLockOnce, or the
    /// current minute count for UnLockInTime. An empty id or any other mode writes nothing.
    /// </summary>
    public void SaveToolUnlock(UnLockType unlockType, UnLockTime unlockTime, string lockId)
    {
		if(string.IsNullOrEmpty(lockId)) return;
		Debug.Log("SaveToolUnlock---------->"+lockId);
        if (unlockTime == UnLockTime.UnLockOnce)
        {
            PlayerPrefs.SetInt(lockId, 1);
            PlayerPrefs.Save();
        }
        else if (unlockTime == UnLockTime.UnLockInTime)
        {
            int nowMin = (int)(DateTime.Now.Ticks * 0.0000001 / 60);
            Debug.Log("===============playerprefssave!=====ticks!!=====" + DateTime.Now.Ticks);
            Debug.Log("===============playerprefssave!=====now min=====" + nowMin);
            PlayerPrefs.SetInt(lockId, nowMin);
            PlayerPrefs.Save();
        }
    }


	public void SaveRateused()
    {
        PlayerPrefs.SetInt("rate_us", 1);
        PlayerPrefs.Save();
    }

    public bool GetRateused()
    {
        return PlayerPrefs.GetInt("rate_us", 0) == 1;
    }

    public void SaveLvCompleteCount()
    {
        // Reads the current count through GetLvCompleteCount, so a missing key starts from 0 and
        // the first call stores 1.
        PlayerPrefs.SetInt("lv_complete_count",GetLvCompleteCount()+1);
        PlayerPrefs.Save();
    }
    
    public void ResetLvCompleteCount()
    {
        PlayerPrefs.SetInt("lv_complete_count",0);
        PlayerPrefs.Save();
    }

    public int GetLvCompleteCount()
    {
        return PlayerPrefs.GetInt("lv_complete_count",0);
    }

}
