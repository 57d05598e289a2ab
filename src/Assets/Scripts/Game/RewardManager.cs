/*
 * Places lock icons on a range of items in m_utils. AddLock runs from Start with picID. It skips
 * everything once the IAP unlock for m_lockKey is no longer locked. Otherwise it walks indices
 * m_beginIndex to m_endIndex, reuses or instantiates a rewardIcon child on each still-locked item,
 * configures its LockIcon and calls SetLocked. Requeset forwards a tap on an item to that item's
 * LockIcon.
 */
using UnityEngine;

using System.Collections.Generic;

public class RewardManager : MonoBehaviour
{
	public List<GameObject>  m_utils = null;
	public List<LockIcon> m_rewardList = new List<LockIcon>();
	public string  m_lockKey;
	public string  m_lockSufKey;
	public int m_beginIndex = 1;
	/// <summary>
	/// -1 means "up to the last index of m_utils"; AddLock overwrites it with that index on first
	/// use.
	/// </summary>
	public int m_endIndex = -1;
    public float m_lockScale = 1f;
	public Vector2 m_lockOffset = new Vector2(0,0);
	public UnlockManager.UnLockType m_unlockType;
	public UnlockManager.UnlockContent  m_lockContent;
    public int foodID;
	
	/// <summary>
	/// Order locks every item in the range; Insert locks only every other position.
	/// </summary>
	public enum LockType
	{
		Order = 0,
		Insert = 1,
	}
	public LockType m_lockType = LockType.Insert;

    public int picID = 1;

    // Use this for initialization
    void Start()
	{
		AddLock (picID);
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	void OnDestroy ()
	{
		m_utils.Clear ();
		m_rewardList.Clear ();
	}


    public void AddLock(int selectID)
	{	
        if (UnlockManager.instance.Islocked (m_lockContent, UnlockManager.UnLockType.UnLockIap, UnlockManager.UnLockTime.UnLockInTime, m_lockKey) == false)
        {
            Debug.Log("==========iap purchased =="+m_lockKey);
            return ;
        }
		int allLen = m_utils.Count;
		if (m_endIndex == -1)
			m_endIndex = allLen - 1;
		
		m_rewardList.Clear();
		
		int showTime = 0;
        Debug.Log("==========m_beginIndex "+m_beginIndex);
        Debug.Log("==========m_endIndex "+m_endIndex);
        for (int i = m_beginIndex; i <=m_endIndex; i++,showTime++)
		{
			// In Insert mode, odd positions get a null entry. Example: begin 1 and end 5 lock
			// items 1, 3 and 5 and add nulls for 2 and 4. Items whose video unlock is already
			// saved are skipped without any entry, so list positions need not match item indices.
			if (m_lockType == LockType.Insert && showTime%2 == 1)
			{
				m_rewardList.Add (null);
				continue;
			}
            if (UnlockManager.instance.Islocked (UnlockManager.UnlockContent.None , UnlockManager.UnLockType.UnLockVideo, UnlockManager.UnLockTime.UnLockInTime, m_lockKey+m_lockSufKey+i) == false) {
				continue;
			}
            Debug.Log("==========lock "+i);
            // additem
            GameObject parentItem = m_utils[i];
            GameObject rewardIcon = null;
            if (parentItem.transform.Find ("rewardIcon") != null) {
                rewardIcon = parentItem.transform.Find ("rewardIcon").gameObject;
            } else {
                // selectID 2 uses the ScreenLock prefab; any other value uses RewardLock.
                if (selectID == 2) {
                    rewardIcon = Instantiate (Resources.Load ("Prefab/ScreenLock") as GameObject);
                } else {
                    rewardIcon = Instantiate (Resources.Load ("Prefab/RewardLock") as GameObject);
                }
            }
            rewardIcon.name = "rewardIcon";


            LockIcon rewardLock = rewardIcon.GetComponent<LockIcon>();
            rewardLock.unlockContent = m_lockContent;
            // This is the same key the Islocked check above uses, so the saved unlock for this
            // item is found again next time.
            rewardLock.id = m_lockKey+m_lockSufKey+i;
            rewardLock.lockImgPos = m_lockOffset;
            rewardLock.lockImgScale = m_lockScale;
            rewardLock.foodID = foodID;
            rewardLock.unlockType = m_unlockType;

            rewardIcon.transform.SetParent(parentItem.transform);
            rewardIcon.transform.localPosition = new Vector3(0,0,0);
            rewardIcon.transform.localScale = new Vector3(1,1,1);
            rewardLock.SetLocked();

            //add to list
            m_rewardList.Add(rewardLock);
        }
	}


    public bool Requeset(GameObject go, int index = 0, bool showShop = true)
    {
        
        Transform iconTrans =  go.transform.Find ("rewardIcon");
        if (iconTrans != null) 
        {
            // Returns false when the item has no rewardIcon child; otherwise returns the
            // LockIcon's own result.
            return iconTrans.GetComponent<LockIcon>().Requeset(showShop);

        }

        return false;
    }

}
