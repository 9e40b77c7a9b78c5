/*
 * Main menu with four buttons. Each one optionally shows a page banner, then activates its target
 * screen and deactivates this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    [Header("Button back")]
    public Button buttonBack;
    public GameObject backScreen;
    public bool isShowLargeBannerBack;

    [Header("Button Adventures")]
    public Button buttonAdventures;
    public GameObject cameraScreen;
    public bool isShowLargeBannerAdventures;

    [Header("Button Two players")]
    public Button buttonTwoPlayers;
    public GameObject switchModeTwoPlayersScreen;
    public bool isShowLargeBannerTwoPlayers;

    [Header("Button Multiplayer")]
    public Button buttonMultiplayer;
    public GameObject camScreen;
    public bool isShowLargeBannerMultiplayer;

    private void Start()
    {
        buttonBack.onClick.AddListener(ButtonBack);
        buttonAdventures.onClick.AddListener(ButtonAdventures);
        buttonTwoPlayers.onClick.AddListener(ButtonTwoPlayers);
        buttonMultiplayer.onClick.AddListener(ButtonMultiplayer);
    }

    private void ButtonBack()
    {
        if (isShowLargeBannerBack)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        backScreen.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The mode is set before the camera screen opens, so CameraInterface's buttons later route by
    /// it. The screen is activated before ShowScreenWebCamera and then gets the one-silhouette
    /// layout.
    /// </summary>
    public void ButtonAdventures()
    {
        if (isShowLargeBannerAdventures)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        GameManager.singleton.currentTypeGame = GameManager.enTypeGame.ADVENTURES;
        cameraScreen.SetActive(true);
        GameManager.singleton.ShowScreenWebCamera();
        cameraScreen.GetComponent<CameraInterface>().ShowOneSilhouette();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does not change currentTypeGame.
    /// </summary>
    public void ButtonTwoPlayers()
    {
        if (isShowLargeBannerTwoPlayers)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        switchModeTwoPlayersScreen.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens camScreen without setting currentTypeGame or starting the web camera.
    /// </summary>
    public void ButtonMultiplayer()
    {
        if (isShowLargeBannerMultiplayer)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        camScreen.SetActive(true);
        gameObject.SetActive(false);
    }
}
