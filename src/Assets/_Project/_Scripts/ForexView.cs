/*
 * Shows the current charge as notches, one per child of this object. All notches are made
 * transparent, then the first currentCharge of them are set to white. The view refreshes on Start
 * and on each enable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ForexView : MonoBehaviour
{
    private List<GameObject> notch = new List<GameObject>();

    private void Start()
    {
        Init();
        UpdateView();
    }

    private void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            notch.Add(transform.GetChild(i).gameObject);
        }
    }

    private void OnEnable()
    {
        // Builds the notch list here if it is still empty, so a refresh on enable has notches to
        // color.
        if (notch.Count == 0)
        {
            Init();
        }

        UpdateView();
    }

    public void Fill()
    {
        foreach (var notchItem in notch)
        {
            notchItem.SetActive(true);
        }
    }

    public void Clear()
    {
        foreach (var notchItem in notch)
        {
            notchItem.GetComponent<Image>().color = new Color32(1, 1, 1, 0);
        }
    }

    public void UpdateView()
    {
        if (ForexController.singleton == null)
        {
            return;
        }

        Clear();

        // currentCharge must not exceed the child count, since notch is indexed directly.
        for (int i = 0; i < ForexController.singleton.currentCharge; i++)
        {
            notch[i].GetComponent<Image>().color = Color.white;
        }
    }
}
