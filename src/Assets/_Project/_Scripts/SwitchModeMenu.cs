/*
 * Adds three button listeners in Start, so they only work once this screen has been active for a
 * frame. Back reopens backScreen. Standard and Roulette store the chosen game type on
 * GameManager.singleton, then activate shopScreen and refresh its ShopMenu. Each action first
 * shows a page banner when its flag is set, and each ends by deactivating this menu's own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchModeMenu : MonoBehaviour
{
    [Header("Button back")]
    public Button buttonBack;
    public GameObject backScreen;
    public bool isShowLargeBannerBack;

    [Header("Button Standard")]
    public Button buttonStandard;
    public GameObject shopScreen;
    public bool isShowLargeBannerStandard;

    [Header("Button Roulette")]
    public Button buttonRoulette;
    public bool isShowLargeBannerRoulette;

    private void Start()
    {
        buttonBack.onClick.AddListener(ButtonBack);
        buttonStandard.onClick.AddListener(ButtonStandard);
        buttonRoulette.onClick.AddListener(ButtonRoulette);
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

    public void ButtonStandard()
    {
        if (isShowLargeBannerStandard)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        OpenShop(GameManager.enTypeGame.STANDARD);
    }

    public void ButtonRoulette()
    {
        if (isShowLargeBannerRoulette)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        OpenShop(GameManager.enTypeGame.ROULETTE);
    }

    //открывает магазин игровых столов выбранного типа
    private void OpenShop(GameManager.enTypeGame _typeGame)
    {
        // The type is stored and the shop activated before UpdateShow runs; GetComponent searches
        // only shopScreen itself, so ShopMenu has to sit on that object.
        GameManager.singleton.currentTypeGame = _typeGame;
        shopScreen.SetActive(true);
        shopScreen.GetComponent<ShopMenu>().UpdateShow();
        gameObject.SetActive(false);
    }
}
