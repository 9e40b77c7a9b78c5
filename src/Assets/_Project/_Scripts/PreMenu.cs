/*
 * Start screen. Play optionally shows a page banner and opens the main menu, and the other two
 * buttons open inspector-set URLs through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreMenu : MonoBehaviour
{
    [Header("Button Play")]
    public Button buttonPlay;
    public GameObject mainMenuScreen;
    public bool isShowLargeBannerMainMenu;

    [Header("Button More games")]
    public Button buttonMoreGames;
    public string linkMoreGames;

    [Header("Button Privacy policy")]
    public Button buttonPrivacyPolicy;
    public string linkPrivacyPolicy;

    private void Start()
    {
        buttonPlay.onClick.AddListener(ButtonPlay);
        buttonPrivacyPolicy.onClick.AddListener(ButtonPrivacyPolicy);
        buttonMoreGames.onClick.AddListener(ButtonMoreGames);
    }

    public void ButtonPlay()
    {
        if (isShowLargeBannerMainMenu)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        mainMenuScreen.SetActive(true);
        gameObject.SetActive(false);
    }

    public void ButtonMoreGames()
    {
        // Passes the inspector string unchanged.
        Application.OpenURL(linkMoreGames);
    }

    public void ButtonPrivacyPolicy()
    {
        Application.OpenURL(linkPrivacyPolicy);
    }
}
