/*
 * In-game screen controller. It publishes itself through a static singleton, forwards the two
 * player buttons to GameManager.Player1Touch and Player2Touch, and shows or hides those buttons
 * and the wheel on request. Back returns to the main menu in adventures mode or to the mode switch
 * screen otherwise, after closing any open ad question panel and finishing the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
    public static GameMenu singleton;

    [Header("Button back")]
    public Button buttonBack;
    public GameObject switchModeScreen;
    public GameObject mainMenuScreen;
    public bool isShowLargeBannerBack;

    [Header("Button game process")]
    public Button buttonPlayer1;
    public Button buttonPlayer2;

    public GameObject wheelBasis;

    private void Awake()
    {
        // Each Awake overwrites the singleton, so the last instance to wake is the one used.
        singleton = this;
    }

    private void Start()
    {
        buttonBack.onClick.AddListener(ButtonBack);
        buttonPlayer1.onClick.AddListener(ButtonPlayer1);
        buttonPlayer2.onClick.AddListener(ButtonPlayer2);
    }

    private void ButtonBack()
    {
        if (isShowLargeBannerBack)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ADVENTURES)
        {
            mainMenuScreen.SetActive(true);
        }
        else
        {
            switchModeScreen.SetActive(true);
        }

        AdsManager.singleton.CloseCurrentPanelQuestion();
        GameManager.singleton.FinishGame();
        gameObject.SetActive(false);
    }

    private void ButtonPlayer1()
    {
        GameManager.singleton.Player1Touch();
    }

    private void ButtonPlayer2()
    {
        GameManager.singleton.Player2Touch();
    }

    public void ShowTwoPlayerButtons()
    {
        buttonPlayer1.gameObject.SetActive(true);
        buttonPlayer2.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only turns player 2 on; player 1 keeps its current state, so call HideAllButtons first to
    /// get a one-player layout.
    /// </summary>
    public void ShowOnePlayerButton()
    {
        buttonPlayer2.gameObject.SetActive(true);
    }

    public void ShowTwoPlayerWheel()
    {
        wheelBasis.SetActive(true);
    }

    public void HideAllButtons()
    {
        buttonPlayer1.gameObject.SetActive(false);
        buttonPlayer2.gameObject.SetActive(false);
        wheelBasis.SetActive(false);
    }
}
