/*
 * Drives the adventure map. It turns the buttons under contentMap into a list of levels, restores
 * each level's saved star count from PlayerPrefs, and works out how far the player has reached.
 * Start must run SearchLevels before LoadLevelsStars and before attaching listeners, because all
 * three rely on the levels list and its index order. Clicking a level does one of three things: it
 * offers a rewarded video when no charge is left, shows a warning for a locked level, or copies
 * that level's face sprites and tap timings into GameManager and starts a game.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdventuresMenu : MonoBehaviour
{
    /// <summary>
    /// Each level draws one entry at random from this list. It must not be empty, because
    /// GetRandomFace indexes it directly.
    /// </summary>
    public List<Face> faces;

    [Header("Button back")]
    public Button buttonBack;
    public GameObject backScreen;
    public bool isShowLargeBannerBack;

    public GameObject gameScreen;
    public Transform contentMap;
    public Animator panelWarning;
    private bool isPanelWarningShow;

    /// <summary>
    /// Filled once by SearchLevels. A level's index here is its number in the LevelStars save keys
    /// and in GameManager.curNumberLevel.
    /// </summary>
    private List<AdventureLevel> levels = new List<AdventureLevel>();
    /// <summary>
    /// Highest playable level index; clicks on any higher index show the warning. The value -1
    /// means it is not computed yet.
    /// </summary>
    private int curOpenLevel = -1;

    private void Start()
    {
        buttonBack.onClick.AddListener(ButtonBack);

        SearchLevels();
        LoadLevelsStars();

        for (int i = 0; i < levels.Count; i++)
        {
            // Copies the loop index so each listener keeps its own level number. A lambda that
            // captured i directly would see its final value, levels.Count.
            int temp = i;
            levels[i].button.onClick.AddListener(delegate { ButtonLevel(temp); });
        }
    }

    private void SearchLevels()
    {
        // Walks two levels deep: each child of contentMap holds level buttons as its own children,
        // which are indexed in hierarchy order.
        for (int i = 0; i < contentMap.transform.childCount; i++)
        {
            Transform part = contentMap.transform.GetChild(i);

            for (int x = 0; x < part.childCount; x++)
            {
                // Children named StartMap get no level index.
                if (part.GetChild(x).name == "StartMap")
                    continue;

                // Face and tap timings are rolled again on every Start, so they are not kept
                // between sessions.
                AdventureLevel level = new AdventureLevel(part.GetChild(x).GetComponent<Button>(), GetRandomFace());
                levels.Add(level);
            }
        }
    }

    public void LoadLevelsStars()
    {
        // Reset so that a repeated call recomputes the open level from scratch.
        curOpenLevel = -1;

        for (int i = 0; i < levels.Count; i++)
        {
            // The key is the project prefix, then LevelStars, then the level index. Its presence
            // is what counts a level as done.
            if (PlayerPrefs.HasKey(SaveManager.singleton.GetKeyProject() + "LevelStars" + i))
            {
                int starsCount = PlayerPrefs.GetInt(SaveManager.singleton.GetKeyProject() + "LevelStars" + i);
                ShowStars(i, starsCount);
            }
            else
            {
                // Only the first level without a save is recorded. Example: with saves for levels
                // 0 and 1 but not 2, curOpenLevel becomes 2 even if level 4 has a save.
                if (curOpenLevel == -1)
                {
                    curOpenLevel = i;
                }

                HideAllStars(i);
            }
        }

        //все уровни пройдены: открыты все, игрок на последнем
        if (curOpenLevel == -1)
        {
            curOpenLevel = levels.Count - 1;
        }

        // Every level has passed through HideAllStars above (ShowStars calls it too), so exactly
        // one PlayerIcon ends up on.
        levels[curOpenLevel].button.transform.Find("PlayerIcon").gameObject.SetActive(true);
        // Undoes the grey tint that HideAllStars gave the current, unsaved level.
        levels[curOpenLevel].button.GetComponent<Image>().color = Color.white;
    }

    private void ShowStars(int _numLevel, int _countStars)
    {
        // Clears all markers first, so a lower count leaves no stale stars behind.
        HideAllStars(_numLevel);
        levels[_numLevel].button.GetComponent<Image>().color = Color.white;

        // Example: a count of 2 shows Star1 and Star2. Only 3 or more also shows Star3 together
        // with Substrate.
        if (_countStars > 0)
        {
            levels[_numLevel].button.transform.Find("Star1").gameObject.SetActive(true);
        }

        if (_countStars > 1)
        {
            levels[_numLevel].button.transform.Find("Star2").gameObject.SetActive(true);
        }

        if (_countStars > 2)
        {
            levels[_numLevel].button.transform.Find("Substrate").gameObject.SetActive(true);
            levels[_numLevel].button.transform.Find("Star3").gameObject.SetActive(true);
        }
    }

    private void HideAllStars(int _numLevel)
    {
        // Level 0 is never greyed. Every other level stays grey until ShowStars or LoadLevelsStars
        // sets it to white.
        if (_numLevel != 0)
        {
            levels[_numLevel].button.GetComponent<Image>().color = new Color32(100, 100, 100, 255);
        }

        levels[_numLevel].button.transform.Find("Substrate").gameObject.SetActive(false);
        levels[_numLevel].button.transform.Find("Star1").gameObject.SetActive(false);
        levels[_numLevel].button.transform.Find("Star2").gameObject.SetActive(false);
        levels[_numLevel].button.transform.Find("Star3").gameObject.SetActive(false);
        levels[_numLevel].button.transform.Find("PlayerIcon").gameObject.SetActive(false);
    }

    private Face GetRandomFace()
    {
        // Integer Random.Range excludes its upper bound, so every index of faces can be picked.
        return faces[UnityEngine.Random.Range(0, faces.Count)];
    }

    private void ButtonBack()
    {
        if (isShowLargeBannerBack)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        backScreen.SetActive(true);

        // Hides a warning that is still up, so it is not showing the next time the map opens.
        if (isPanelWarningShow)
        {
            panelWarning.SetTrigger("Hide");
            isPanelWarningShow = false;
        }

        GameManager.singleton.FinishGame();
        gameObject.SetActive(false);
    }

    private void ButtonLevel(int _numberLevel)
    {
        // Charge is checked first. With none left, a rewarded video is offered and nothing else
        // happens, even for a locked level.
        if (ForexController.singleton.currentCharge == 0)
        {
            AdsManager.singleton.ShowRewardedVideo(ForexController.singleton.MaxCharge, null, null, true);
            return;
        }

        // The flag is remembered so that a later valid click or the back button can send the Hide
        // trigger.
        if (_numberLevel > curOpenLevel)
        {
            panelWarning.SetTrigger("Show");
            isPanelWarningShow = true;
            return;
        }

        if (isPanelWarningShow)
        {
            panelWarning.SetTrigger("Hide");
            isPanelWarningShow = false;
        }

        gameScreen.SetActive(true);
        // GameManager fields are set before NewGame, so the new game starts with this level's
        // mode, sprites and tap timing range.
        GameManager.singleton.currentTypeGame = GameManager.enTypeGame.ADVENTURES;
        GameManager.singleton.faceAnimState1 = levels[_numberLevel].face.faceAnimState1;
        GameManager.singleton.faceAnimState2 = levels[_numberLevel].face.faceAnimState2;
        GameManager.singleton.faceAnimPain = levels[_numberLevel].face.faceAnimPain;
        GameManager.singleton.minTimerTap = levels[_numberLevel].minTimerTap;
        GameManager.singleton.maxTimerTap = levels[_numberLevel].maxTimerTap;
        GameManager.singleton.curNumberLevel = _numberLevel;
        GameManager.singleton.NewGame();
        gameObject.SetActive(false);
    }
}

/// <summary>
/// Three sprites that are copied into GameManager when a level starts: two animation states and a
/// pain state.
/// </summary>
[Serializable]
public class Face
{
    public Sprite faceAnimState1;
    public Sprite faceAnimState2;
    public Sprite faceAnimPain;
}

/// <summary>
/// Runtime pairing of a map button with its face and a range for the tap timer.
/// </summary>
[Serializable]
public class AdventureLevel
{
    public Button button;
    public Face face;

    public float minTimerTap;
    public float maxTimerTap;

    /// <summary>
    /// Rolls the range once: min falls in 0.2–0.3 and max in 0.4–0.5, so min always stays below
    /// max.
    /// </summary>
    public AdventureLevel(Button _button, Face _face)
    {
        button = _button;
        face = _face;

        minTimerTap = UnityEngine.Random.Range(0.2f, 0.3f);
        maxTimerTap = UnityEngine.Random.Range(0.4f, 0.5f);
    }
}
