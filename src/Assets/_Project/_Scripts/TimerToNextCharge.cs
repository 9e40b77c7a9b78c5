/*
 * Regenerates ForexController charge, both for time away and during play. The first launch fills
 * charge to maxCharge and saves the time. Later launches grant one charge per full interval
 * elapsed, up to five, capped at maxCharge, and save the result. While below max, Update counts
 * curTimer down in seconds, adds a charge each time it runs out, and writes the time left to the
 * active timer texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TimerToNextCharge : MonoBehaviour
{
    /// <summary>
    /// Minutes per charge; curTimer holds this value times 60 seconds.
    /// </summary>
    public float intervalBetweenGetBall = 10;
    public List<Text> textTimersToNextBall;
    public string rusLabel;
    public string engLabel;

    private DateTime timeLastGetCharge;
    private float curTimer;
    private SystemLanguage curLang;
    private ForexController forexController;

    private void Start()
    {
        forexController = GetComponent<ForexController>();
        curLang = Application.systemLanguage;
        // The countdown starts at a full interval on each launch.
        curTimer = intervalBetweenGetBall * 60;

        if (!PlayerPrefs.HasKey(SaveManager.singleton.GetKeyProject() + "TimeLastGetCharge"))
        {
            SetLastGetCharge();
            ForexController.singleton.currentCharge = ForexController.singleton.maxCharge;
            SetLastGetCharge();
            PlayerPrefs.SetInt(SaveManager.singleton.GetKeyProject() + "NumberRemainingCharge", forexController.currentCharge);
        }
        else
        {
            timeLastGetCharge = DateTime.Parse(PlayerPrefs.GetString(SaveManager.singleton.GetKeyProject() + "TimeLastGetCharge"));
            GetChargeStartGame();
        }
    }

    private void GetChargeStartGame()
    {
        TimeSpan timeSinceLastCharge = DateTime.Now - timeLastGetCharge;

        // Example with an interval of 10: 35 minutes away gives 3 charges, 70 minutes gives 5 (the
        // most granted), and 8 minutes gives 0.
        if (timeSinceLastCharge.TotalMinutes > intervalBetweenGetBall * 5)
        {
            AddChargeOnStart(5);
        }
        else if (timeSinceLastCharge.TotalMinutes > intervalBetweenGetBall * 4 && timeSinceLastCharge.TotalMinutes < intervalBetweenGetBall * 5)
        {
            AddChargeOnStart(4);
        }
        else if (timeSinceLastCharge.TotalMinutes > intervalBetweenGetBall * 3 && timeSinceLastCharge.TotalMinutes < intervalBetweenGetBall * 4)
        {
            AddChargeOnStart(3);
        }
        else if (timeSinceLastCharge.TotalMinutes > intervalBetweenGetBall * 2 && timeSinceLastCharge.TotalMinutes < intervalBetweenGetBall * 3)
        {
            AddChargeOnStart(2);
        }
        else if (timeSinceLastCharge.TotalMinutes > intervalBetweenGetBall * 1 && timeSinceLastCharge.TotalMinutes < intervalBetweenGetBall * 2)
        {
            AddChargeOnStart(1);
        }
        else
        {
            AddChargeOnStart(0);
        }
    }

    private void AddChargeOnStart(int _countCharge)
    {
        // The saved time moves to now even when nothing is added.
        SetLastGetCharge();
        // Starts from the saved count. Example with max 5: 3 saved plus 2 earned gives 5, and 4
        // saved plus 2 is capped at 5.
        forexController.currentCharge = PlayerPrefs.GetInt(SaveManager.singleton.GetKeyProject() + "NumberRemainingCharge");
        forexController.currentCharge += _countCharge;

        if (forexController.currentCharge > forexController.maxCharge)
        {
            forexController.currentCharge = forexController.maxCharge;
        }

        PlayerPrefs.SetInt(SaveManager.singleton.GetKeyProject() + "NumberRemainingCharge", forexController.currentCharge);
    }

    private void SetLastGetCharge()
    {
        PlayerPrefs.SetString(SaveManager.singleton.GetKeyProject() + "TimeLastGetCharge", DateTime.Now.ToString());
        timeLastGetCharge = DateTime.Now;
    }

    private void Update()
    {
        if (forexController.currentCharge >= forexController.maxCharge)
        {
            foreach (var textTimerToNextBall in textTimersToNextBall)
            {
                if (textTimerToNextBall.enabled)
                {
                    textTimerToNextBall.enabled = false;
                }
            }
        }
        else
        {
            foreach (var textTimerToNextBall in textTimersToNextBall)
            {
                if (!textTimerToNextBall.enabled)
                {
                    textTimerToNextBall.enabled = true;
                }
            }

            // A negative timer is clamped to 0, zero triggers a charge and a full reset, and only
            // then is the frame time subtracted. So the charge lands on the frame after the timer
            // drops below zero.
            if (curTimer < 0)
            {
                curTimer = 0;
            }

            if (curTimer == 0)
            {
                // Only the in-memory time changes here; PlayerPrefs still holds the time saved at
                // launch.
                timeLastGetCharge = DateTime.Now;
                curTimer = intervalBetweenGetBall * 60;
                forexController.AddCharge();
            }

            if (curTimer > 0)
            {
                curTimer -= Time.deltaTime;
            }

            UpdateText();
        }
    }

    private void UpdateText()
    {
        if (curLang == SystemLanguage.Russian)
        {
            foreach (var textTimerToNextBall in textTimersToNextBall)
            {
                if (textTimerToNextBall.isActiveAndEnabled)
                {
                    // Minutes and seconds come from the truncated timer. Example: 125.7 seconds
                    // shows 2:5, because seconds are not zero-padded.
                    textTimerToNextBall.text = rusLabel + " " + (int)curTimer / 60 + ":" + (int)curTimer % 60 + " мин";
                }
            }
        }
        else
        {
            foreach (var textTimerToNextBall in textTimersToNextBall)
            {
                if (textTimerToNextBall.isActiveAndEnabled)
                {
                    textTimerToNextBall.text = engLabel + " " + (int)curTimer / 60 + ":" + (int)curTimer % 60 + " min";
                }
            }
        }
    }
}
