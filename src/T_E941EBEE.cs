/*
 * Shows journal entries according to saved progress. Start hides each entry's image and shows it
 * again only when that location's saved value is above zero. AddNewEntry swaps in a new image for
 * every entry whose location matches and shows it.
 */
using System.Collections.Generic;
using UnityEngine;

public class T_30FE189A
{
    public string locationInfo;
    public GameObject graffitiImage;
    public int graffitiIndex;
}

public class T_E941EBEE : MonoBehaviour
{
    public List<T_30FE189A> journalEntries;

    void Start()
    {
        foreach (T_30FE189A entry in journalEntries)
        {
            entry.graffitiImage.SetActive(false);
            entry.graffitiIndex = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(entry.locationInfo);

            if (entry.graffitiIndex > 0)
            {
                entry.graffitiImage.SetActive(true);
            }
        }
    }

    public void AddNewEntry(string locationInfo, GameObject graffitiObject)
    {
        foreach (T_30FE189A entry in journalEntries)
        {
            if (entry.locationInfo == locationInfo)
            {
                entry.graffitiImage = graffitiObject;
                entry.graffitiImage.SetActive(true);
            }
        }
    }
}
