/*
 * Handles the camera screen and routes its back and play buttons by GameManager.currentTypeGame.
 * In adventures mode, back returns to the main menu and play opens the adventure scene. In the
 * other modes, back returns to the shop and play activates the game screen and calls NewGame. Both
 * buttons hide the two silhouettes, which MainMenu and ShopMenu set through ShowOneSilhouette or
 * ShowTwoSilhouette when they open this screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraInterface : MonoBehaviour
{
    [Header("Button back")]
    public Button buttonBack;
    public GameObject shopScreen;
    public GameObject mainMenuScreen;
    public bool isShowLargeBannerBack;

    [Header("Button Game")]
    public Button buttonGame;
    public GameObject gameScreen;
    public GameObject adventureScene;
    public bool isShowLargeBannerGame;

    public GameObject silhouettePlayer1;
    public GameObject silhouettePlayer2;

    private void Start()
    {
        buttonBack.onClick.AddListener(ButtonBack);
        buttonGame.onClick.AddListener(ButtonGame);
    }

    private void ButtonBack()
    {
        if (isShowLargeBannerBack)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        silhouettePlayer1.SetActive(false);
        silhouettePlayer2.SetActive(false);

        // Back calls MakePhoto in every mode, while play calls it only in adventures mode.
        GameManager.singleton.backWebCamera.MakePhoto();

        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ADVENTURES)
        {
            mainMenuScreen.SetActive(true);
        }
        else
        {
            shopScreen.SetActive(true);
        }

        gameObject.SetActive(false);
    }

    private void ButtonGame()
    {
        if (isShowLargeBannerGame)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        silhouettePlayer1.SetActive(false);
        silhouettePlayer2.SetActive(false);

        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ADVENTURES)
        {
            adventureScene.SetActive(true);
            GameManager.singleton.backWebCamera.MakePhoto();
        }
        else
        {
            gameScreen.SetActive(true);
            GameManager.singleton.NewGame();
        }
        
        gameObject.SetActive(false);
    }

    public void ShowTwoSilhouette()
    {
        silhouettePlayer1.SetActive(true);
        silhouettePlayer2.SetActive(true);
    }

    /// <summary>
    /// The one-player layout keeps only silhouettePlayer2 visible.
    /// </summary>
    public void ShowOneSilhouette()
    {
        silhouettePlayer1.SetActive(false);
        silhouettePlayer2.SetActive(true);
    }
}
