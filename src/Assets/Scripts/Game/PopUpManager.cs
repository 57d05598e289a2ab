/*
 * Keeps a list of open popup transforms in a lazily created singleton and raises OnAdded and
 * OnRemoved as views are added or removed. UnlockByVideo adds itself on Start and removes itself
 * on destroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopUpManager
{
    private List<Transform> viewList = new List<Transform>();
    public event Action<Transform> OnRemoved;
    public event Action<Transform> OnAdded;

    private static PopUpManager m_instance = null;
    private PopUpManager()
    {

    }

    public static PopUpManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PopUpManager();
            }
            return m_instance;
        }
    }

    public void removeAll()
    {
        // Empties the list without raising OnRemoved.
        viewList.Clear();
    }

    public void removeView(Transform view)
    {
        foreach (Transform item in viewList)
        {
            if (item == view)
            {
                // Breaking right after Remove stops the foreach from advancing over the changed
                // list. Only the first matching entry is removed, and a view not in the list
                // raises nothing.
                viewList.Remove(view);
                if (OnRemoved != null)
                {
                    OnRemoved(view);
                }
                break;
            }
        }
    }

    public void addView(Transform view)
    {
        viewList.Add(view);
        if (OnAdded != null)
        {
            OnAdded(view);
        }
    }

    public int getViewCount()
    {
        return viewList.Count;
    }
}
