/*
 * Lets the player browse machines for the STANDARD or ROULETTE type and start a game. The arrows
 * move currentNumberProduct through the list that matches currentTypeGame, wrapping at both ends.
 * UpdateShow then clamps the index, shows the icon and decides whether play is allowed. Product 0
 * is always playable; any other product needs a saved unlock flag, which OpenItem writes after the
 * rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopMenu : MonoBehaviour
{
    [Header("Button back")]
    public Button buttonBack;
    public GameObject backScreen;
    public bool isShowLargeBannerBack;

    [Header("Button game")]
    public Button buttonGame;
    public GameObject gameScreen;
    public bool isShowLargeBannerToGame;

    [Header("Other button")]
    public Image iconProduct;
    public Button buttonLeftProduct;
    public Button buttonRightProduct;
    public List<Product> productsStandard;
    public List<Product> productsRoulette;
    public Button buttonAds;

    /// <summary>
    /// Shared by both lists. When the type changes, UpdateShow clamps it into the range of the new
    /// list.
    /// </summary>
    [HideInInspector]
    public int currentNumberProduct;

    private void Start()
    {
        buttonBack.onClick.AddListener(ButtonBack);
        buttonGame.onClick.AddListener(ButtonGame);
        buttonLeftProduct.onClick.AddListener(ButtonLeftProduct);
        buttonRightProduct.onClick.AddListener(ButtonRightProduct);
        buttonAds.onClick.AddListener(ButtonAds);

        // Initial refresh, so the icon and the lock state match saved data before any click.
        UpdateShow();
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

    private void ButtonGame()
    {
        if (isShowLargeBannerToGame)
        {
            AdsManager.singleton.ShowPageBanner();
        }

        gameScreen.SetActive(true);

        // gameScreen carries CameraInterface. Both machine modes get the two-silhouette layout
        // before the web camera starts.
        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.STANDARD || GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ROULETTE)
        {
            gameScreen.GetComponent<CameraInterface>().ShowTwoSilhouette();
        }

        GameManager.singleton.ShowScreenWebCamera();

        gameObject.SetActive(false);
    }

    private void ButtonLeftProduct()
    {
        // Wraps from the first product to the last. Example: with 4 roulette products, pressing
        // left at 0 goes to 3. For any other type the index stays at 0.
        if (currentNumberProduct == 0)
        {
            if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.STANDARD)
            {
                currentNumberProduct = productsStandard.Count - 1;
            }
            else if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ROULETTE)
            {
                currentNumberProduct = productsRoulette.Count - 1;
            }
        }
        else
        {
            currentNumberProduct--;
        }

        UpdateShow();
    }

    private void ButtonRightProduct()
    {
        // At the last index this wraps back to 0. For types other than these two, the index is
        // left unchanged.
        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.STANDARD)
        {
            if (currentNumberProduct == productsStandard.Count - 1)
            {
                currentNumberProduct = 0;
            }
            else
            {
                currentNumberProduct++;
            }
        }
        else if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ROULETTE)
        {
            if (currentNumberProduct == productsRoulette.Count - 1)
            {
                currentNumberProduct = 0;
            }
            else
            {
                currentNumberProduct++;
            }
        }

        UpdateShow();
    }

    public void UpdateShow()
    {
        string key = string.Empty;

        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.STANDARD)
        {
            // Covers an index left over from a longer list. Example: index 4 after switching to a
            // standard list of 3 becomes 2.
            if (currentNumberProduct > productsStandard.Count - 1)
            {
                currentNumberProduct = productsStandard.Count - 1;
            }

            iconProduct.sprite = productsStandard[currentNumberProduct].icon;
            key = SaveManager.singleton.GetKeyProject() + "StandardMachine" + currentNumberProduct;
        }
        else if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ROULETTE)
        {
            if (currentNumberProduct > productsRoulette.Count - 1)
            {
                currentNumberProduct = productsRoulette.Count - 1;
            }

            iconProduct.sprite = productsRoulette[currentNumberProduct].icon;
            key = SaveManager.singleton.GetKeyProject() + "RouletteMachine" + currentNumberProduct;
        }

        // A locked product shows the ad button and disables play; an unlocked one does the
        // reverse.
        if (PlayerPrefs.HasKey(key) || currentNumberProduct == 0)
        {
            buttonAds.gameObject.SetActive(false);
            buttonGame.interactable = true;
        }
        else
        {
            buttonAds.gameObject.SetActive(true);
            buttonGame.interactable = false;
        }
    }

    private void ButtonAds()
    {
        // Hands OpenItem to ShowRewardedVideo; the unlock happens only when OpenItem runs.
        AdsManager.singleton.ShowRewardedVideo(OpenItem, null, null, false);
    }

    private void OpenItem()
    {
        if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.STANDARD)
        {
            // Writes the same key that UpdateShow checks; only the key's presence matters there.
            PlayerPrefs.SetInt(SaveManager.singleton.GetKeyProject() + "StandardMachine" + currentNumberProduct, 1);
        }
        else if (GameManager.singleton.currentTypeGame == GameManager.enTypeGame.ROULETTE)
        {
            PlayerPrefs.SetInt(SaveManager.singleton.GetKeyProject() + "RouletteMachine" + currentNumberProduct, 1);
        }

        // Refreshes so the ad button hides and play becomes enabled right away.
        UpdateShow();
    }
}

/// <summary>
/// Inspector entry for one machine: its shop icon and a texture.
/// </summary>
[System.Serializable]
public class Product
{
    public Sprite icon;
    public Texture textureMashine;
}
