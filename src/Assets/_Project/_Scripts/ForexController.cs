/*
 * Keeps a charge count clamped between 0 and maxCharge and writes it to PlayerPrefs under the
 * project key plus NumberRemainingCharge after each fill, removal or addition, even when the count
 * was already at its limit. The static singleton is whichever instance last ran Awake, and
 * SaveManager.singleton must exist before any save.
 */
using UnityEngine;

public class ForexController : MonoBehaviour
{
    public int maxCharge = 5;//полное количество зарядов
    [HideInInspector]
    public int currentCharge;//текущее количество зарядов
    public static ForexController singleton;

    private void Awake()
    {
        singleton = this;
    }

    //заполняет заряды до максимума
    public void MaxCharge()
    {
        currentCharge = maxCharge;
        SaveCharge();
    }

    //забирает один заряд
    public void RemoveCharge()
    {
        if (currentCharge > 0)
        {
            currentCharge--;
        }

        SaveCharge();
    }

    //добавляет один заряд
    public void AddCharge()
    {
        if (currentCharge < maxCharge)
        {
            currentCharge++;
        }

        SaveCharge();
    }

    private void SaveCharge()
    {
        PlayerPrefs.SetInt(SaveManager.singleton.GetKeyProject() + "NumberRemainingCharge", currentCharge);
    }
}
