// Stand-in for the rewarded-video plugin component (RewardAds): the video "plays" for a second, then reports
// itself skipped and goes, unless a test's own call approved it.
using System;
using System.Collections;
using UnityEngine;

public class RewardAds : MonoBehaviour
{
    public string itemName = "";
    public int amount = 1;
    public float videoLength = 1f;

    bool m_approved;

    public event Action<string, int, bool> OnReward;

    public void ApproveVideo()
    {
        m_approved = true;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(videoLength);
        if (OnReward != null)
        {
            OnReward(itemName, amount, !m_approved);
        }
        Destroy(gameObject);
    }
}
