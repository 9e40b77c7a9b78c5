/*
 * Builds the prefix for every PlayerPrefs key used in these scripts, nameProject followed by
 * reskinIndex, and can wipe saved data at scene start.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    [Header("Names for save")]
    public string nameProject;
    public string reskinIndex;
    [Header("On start scene")]
    public bool isDeleteAllKey = false;
    public static SaveManager singleton;

    private void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
    }

    private void Start()
    {
        if (!isDeleteAllKey)
        {
            return;
        }

        // DeleteAll removes every PlayerPrefs key of the app, not only the keys with this prefix.
        PlayerPrefs.DeleteAll();
    }

    public string GetKeyProject()
    {
        return nameProject + reskinIndex;
    }
}
