/*
 * Plays the game through the Scene helpers as a user would and checks where each flow ends up: the
 * screen each button leads to, the shop's locked machines and rewarded videos, the standard and
 * roulette two-player games, adventure levels with their rounds and stars, charges spent and
 * regained over time, the language of the texts, and the gizmo lines. Every test begins with New,
 * which wipes the save and rebuilds the scene, so no test depends on another's state. The
 * assertions read object visibility, animator triggers, texts, textures and PlayerPrefs keys.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

// One test a job of shared/JOBS.md, then the rules the jobs rest on.
public class GameTests
{
    /// <summary>
    /// Prefix of every PlayerPrefs key the tests set or read; a key is this prefix plus a name such
    /// as NumberRemainingCharge or LevelStars0.
    /// </summary>
    const string Key = "CreamInTheFace0";

    [Fact]
    public void StartFillsTheChargesOnceKeepsThemAndDeleteAllKeyWipesTheSave()
    {
        New();
        Assert.True(Shown("PreMenu"));
        Assert.Equal(5, Charges);
        // Spending one charge and reloading without the flag shows the count is saved rather than
        // refilled at each start: 5 becomes 4 and stays 4.
        ForexController.singleton.RemoveCharge();
        GameScene.Load();
        Assert.Equal(4, Charges);
        // Load(true) wipes every saved key, this machine unlock included, and the start then saves
        // a full five charges again.
        PlayerPrefs.SetInt(Key + "StandardMachine1", 1);
        GameScene.Load(true);
        Assert.False(PlayerPrefs.HasKey(Key + "StandardMachine1"));
        Assert.Equal(5, PlayerPrefs.GetInt(Key + "NumberRemainingCharge"));
    }

    [Fact]
    public void PreMenuOpensItsLinksAndTheMainMenuWithABanner()
    {
        New();
        // Each click logs what it does: the two links are opened by URL, and Play shows a page
        // banner on the way to the main menu.
        string output = Output(() => Click("PreMenu/MoreGames", "PreMenu/PrivacyPolicy", "PreMenu/Play"));
        Assert.Contains("Open URL: https://example.com/more-games", output);
        Assert.Contains("Open URL: https://example.com/privacy-policy", output);
        Assert.Contains("page banner", output);
        Assert.True(Shown("MainMenu"));
        Assert.False(Shown("PreMenu"));
    }

    [Fact]
    public void MainMenuLeadsToEachScreen()
    {
        New();
        // MainMenu/Back returns to PreMenu, so Play is clicked again before the next main-menu
        // button.
        Click("PreMenu/Play", "MainMenu/Back");
        Assert.True(Shown("PreMenu"));
        Click("PreMenu/Play", "MainMenu/TwoPlayers");
        Assert.True(Shown("SwitchMode"));
        // SwitchMode/Back lands on the main menu, which is why MainMenu/Multiplayer can be clicked
        // straight after it.
        Click("SwitchMode/Back", "MainMenu/Multiplayer");
        Assert.True(Shown("CameraScreen"));
        New();
        Click("PreMenu/Play", "MainMenu/Adventures");
        // Adventures shows only the second silhouette and has the webcam already playing in the
        // background.
        Assert.False(Shown("Silhouette1"));
        Assert.True(Shown("Silhouette2"));
        Assert.True(((WebCamTexture)Texture("WebCameraBackground")).isPlaying);
    }

    [Fact]
    public void ModeSelectOpensTheShopOfTheChosenType()
    {
        New();
        Click("PreMenu/Play", "MainMenu/TwoPlayers", "SwitchMode/Roulette");
        // The shop opens on the first machine of the chosen type, read from the name of the icon
        // sprite.
        Assert.Equal("RouletteMachine1Icon", GameScene.Find("Shop/Icon").GetComponent<Image>().sprite.name);
        // Shop/Back returns to the mode screen, so each type is reached again from there.
        Click("Shop/Back", "SwitchMode/Standard");
        Assert.Equal("StandardMachine1Icon", GameScene.Find("Shop/Icon").GetComponent<Image>().sprite.name);
        Click("Shop/Back", "SwitchMode/Back");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void ShopWrapsAndAVideoUnlocksALockedMachineForGood()
    {
        New();
        // Left from the first machine wraps round to the third, and two steps right then go from 3
        // to 1 to 2.
        Click("PreMenu/Play", "MainMenu/TwoPlayers", "SwitchMode/Standard", "Shop/Left");
        Assert.Equal("StandardMachine3Icon", GameScene.Find("Shop/Icon").GetComponent<Image>().sprite.name);
        Click("Shop/Right", "Shop/Right");
        Assert.Equal("StandardMachine2Icon", GameScene.Find("Shop/Icon").GetComponent<Image>().sprite.name);
        // Machine 2 is locked: its video button shows, and the game button refuses the click,
        // which GameScene.Click reports with a message instead of one starting with clicked.
        Assert.True(Shown("Shop/Video"));
        Assert.StartsWith("Canvas/Shop/Game can't", GameScene.Click("Shop/Game"));
        // The unlock has to survive a reload: after Load, the same machine shows no video button
        // and its game starts.
        Click("Shop/Video");
        GameScene.Load();
        Click("PreMenu/Play", "MainMenu/TwoPlayers", "SwitchMode/Standard", "Shop/Right");
        Assert.False(Shown("Shop/Video"));
        Click("Shop/Game");
        // A standard two-player game needs both faces, so both silhouettes show.
        Assert.True(Shown("Silhouette1") && Shown("Silhouette2"));
        Click("CameraScreen/Back", "Shop/Back");
        Assert.True(Shown("SwitchMode"));
    }

    [Fact]
    public void CameraScreenTakesThePhotoForTheGameOrGoesBack()
    {
        New();
        Click("PreMenu/Play", "MainMenu/TwoPlayers", "SwitchMode/Standard", "Shop/Game");
        // The camera screen starts the webcam behind WebCameraBackground; both going back and
        // taking the photo stop it.
        WebCamTexture camera = (WebCamTexture)Texture("WebCameraBackground");
        Assert.True(camera.isPlaying);
        Click("CameraScreen/Back");
        Assert.False(camera.isPlaying);
        Assert.True(Shown("Shop"));
        Click("Shop/Game", "CameraScreen/Game");
        Assert.False(camera.isPlaying);
        // The photo is a new texture named Photo, put on the face renderers and checked here on
        // LeftFacePhoto.
        Assert.Equal("Photo", Texture("LeftFacePhoto").name);
        Assert.True(Shown("MachineStandard") && Shown("GameScreen"));
        New();
        // On the adventure path, Back on the camera screen goes to the main menu rather than the
        // shop.
        Click("PreMenu/Play", "MainMenu/Adventures", "CameraScreen/Back");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void StandardGameGivesTheCreamToTheLoserAndRestartsForACharge()
    {
        New();
        // Starting the game costs one charge, so 5 becomes 4.
        StartGame("Standard");
        Assert.Equal(4, Charges);
        // Only Player1 is tapped, so Player1 wins: the cream lands on Player2's face and Player1's
        // header shows. No banner appears while the first game is played.
        Assert.DoesNotContain("page banner", Output(() => TapUntilShown("Player1", "PanelWin")));
        Assert.True(Shown("CreamOnFacePlayer2") && Shown("TextHeaderPlayer1"));
        Assert.False(Shown("CreamOnFacePlayer1") || Shown("TextHeaderPlayer2"));
        // Once the game is won, taps on either side no longer turn the arrow.
        float angle = GameScene.Find("ArrowHorizontal").transform.localEulerAngles.y;
        GameScene.Click("Player1");
        GameScene.Click("Player2");
        Assert.Equal(angle, GameScene.Find("ArrowHorizontal").transform.localEulerAngles.y);
        Click("PanelWin/Restart");
        // Restart costs another charge, so 4 becomes 3.
        Assert.Equal(3, Charges);
        Assert.DoesNotContain("page banner", Output(() => TapUntilShown("Player2", "PanelWin")));
        Assert.True(Shown("CreamOnFacePlayer1") && Shown("TextHeaderPlayer2"));
        Click("PanelWin/Restart");
        // The banner appears during the third game, up to its win panel, after the first two games
        // passed without one.
        Assert.Contains("page banner", Output(() => TapUntilShown("Player2", "PanelWin")));
        Click("PanelWin/Menu");
        Assert.True(Shown("MainMenu"));
        // From the game screen, Back leads to the mode screen.
        Click("MainMenu/TwoPlayers", "SwitchMode/Standard", "Shop/Game", "CameraScreen/Game", "GameScreen/Back");
        Assert.True(Shown("SwitchMode"));
    }

    [Fact]
    public void RouletteGivesTheCreamToThePlayerOnTurnWhenTheCountRunsOut()
    {
        New();
        StartGame("Roulette");
        // The first turn belongs to Player1.
        Assert.True(Shown("TurnPlayer1"));
        // Each spin is a drag of 10 followed by 5 seconds of play. The 40 spins only bound the
        // loop; if no win panel came, the asserts after it fail.
        for (int i = 0; i < 40 && Trigger("PanelWin") != "Show"; i++)
        {
            GameScene.Drag("Wheel", 10);
            GameScene.Wait(5);
        }
        Assert.True(Shown("CreamOnFaceRoulette"));
        // The header that shows names the player who is not on turn, so the cream goes to the
        // player whose turn it was. Exactly one header shows.
        Assert.Equal(Shown("TurnPlayer2"), Shown("TextHeaderPlayer1"));
        Assert.NotEqual(Shown("TextHeaderPlayer1"), Shown("TextHeaderPlayer2"));
    }

    [Fact]
    public void RouletteTurnsTheHandleOncePerPointAndZeroPassesTheTurn()
    {
        New();
        StartGame("Roulette");
        Transform wheel = GameScene.Find("Wheel").transform;
        // Setting the angle before the drag fixes where the wheel lands: a drag of 10 moves it on
        // by about 96 to 125 degrees. From 338 it lands at 74–103, past 360; from 158 it lands at
        // 255–283.
        wheel.localEulerAngles = new Vector3(0, 0, 338);
        GameScene.Drag("Wheel", 10);
        GameScene.Wait(2.2f);
        Assert.InRange(wheel.localEulerAngles.z, 74, 103);
        // Landing in the 74–103 sector scores, and the handle animation starts turning for it.
        Assert.Equal("startTurn", Trigger("Handle"));
        // After a second drag, the wheel is still in that sector 1.4 seconds later with the turn
        // still Player1's; 0.6 seconds after that, the turn has passed to Player2.
        GameScene.Drag("Wheel", 10);
        GameScene.Wait(1.4f);
        Assert.InRange(wheel.localEulerAngles.z, 74, 103);
        Assert.True(Shown("TurnPlayer1"));
        GameScene.Wait(0.6f);
        Assert.True(Shown("TurnPlayer2"));
        wheel.localEulerAngles = new Vector3(0, 0, 158);
        GameScene.Drag("Wheel", 10);
        GameScene.Wait(2.2f);
        // The 255–283 sector is the zero: 2.2 seconds after the drag, the turn has passed back to
        // Player1.
        Assert.InRange(wheel.localEulerAngles.z, 255, 283);
        Assert.True(Shown("TurnPlayer1"));
    }

    [Fact]
    public void AdventureLevelWonInThreeRoundsSavesItsStarsAndOpensTheNext()
    {
        New();
        Click("PreMenu/Play", "MainMenu/Adventures", "CameraScreen/Game");
        // With no stars saved, the player icon sits on Level1.
        Assert.True(Shown("Level1/PlayerIcon"));
        Click("Level1");
        // Entering a level costs a charge, so 5 becomes 4.
        Assert.Equal(4, Charges);
        Assert.EndsWith("Pain", GameScene.Find("FaceEnemy").GetComponent<Image>().sprite.name);
        // In adventures the player taps Player2. Each won round shows TextWinPlayer and the round
        // count out of three.
        for (int round = 1; round <= 2; round++)
        {
            TapUntilShown("Player2", "PanelCompleteRound");
            Assert.True(Shown("TextWinPlayer"));
            Assert.Equal(round + "/3", Text("TextNumberLevel"));
            Click("PanelCompleteRound/Next");
        }
        TapUntilShown("Player2", "PanelCompleteLevel");
        Assert.True(Shown("TextHeaderComplete") && Shown("PanelCompleteLevel/Star3"));
        // Level 1 saves its stars under LevelStars0, so the index is the level number minus one.
        // Three rounds won give three stars.
        Assert.Equal(3, PlayerPrefs.GetInt(Key + "LevelStars0"));
        Click("PanelCompleteLevel/Map");
        // Back on the map, level 1 shows its three stars and the icon has moved on to Level2.
        Assert.True(Shown("Level1/Star3") && Shown("Level2/PlayerIcon"));
        Click("Adventures/Back");
        Assert.True(Shown("MainMenu"));
    }

    [Fact]
    public void WithEveryLevelDoneAllArePlayableAndAReplayKeepsTheBestStars()
    {
        New();
        // With three stars saved on all six levels, LevelStars0 to LevelStars5, the icon sits on
        // Level6 and every level is open.
        for (int level = 0; level < 6; level++) PlayerPrefs.SetInt(Key + "LevelStars" + level, 3);
        Click("PreMenu/Play", "MainMenu/Adventures", "CameraScreen/Game");
        Assert.True(Shown("Level6/PlayerIcon"));
        Click("Level1");
        TapUntilShown("Player2", "PanelCompleteRound");
        Click("PanelCompleteRound/Next");
        // Only round 1 is tapped; rounds 2 and 3 are left to play out on their own.
        WaitUntilShown("PanelCompleteRound");
        Click("PanelCompleteRound/Next");
        WaitUntilShown("PanelCompleteLevel");
        // A single round won still completes the level, with fewer than two stars, and the saved
        // three are kept rather than lowered.
        Assert.True(Shown("TextHeaderComplete") && !Shown("PanelCompleteLevel/Star2"));
        Assert.Equal(3, PlayerPrefs.GetInt(Key + "LevelStars0"));
    }

    [Fact]
    public void AdventureRoundsLostGiveNoStarsAndALockedLevelOnlyWarns()
    {
        New();
        Click("PreMenu/Play", "MainMenu/Adventures", "CameraScreen/Game", "Level2");
        // With nothing saved, Level2 is locked: clicking it triggers the warning panel and no game
        // starts.
        Assert.Equal("Show", Trigger("PanelWarning"));
        Assert.False(Shown("GameScreen"));
        Click("Level1");
        Assert.Equal("Hide", Trigger("PanelWarning"));
        for (int round = 1; round <= 2; round++)
        {
            // Nothing is tapped, so each round is lost: TextWinAI shows and the enemy face is not
            // the Pain sprite.
            WaitUntilShown("PanelCompleteRound");
            Assert.True(Shown("TextWinAI"));
            Assert.DoesNotContain("Pain", GameScene.Find("FaceEnemy").GetComponent<Image>().sprite.name);
            Click("PanelCompleteRound/Next");
        }
        WaitUntilShown("PanelCompleteLevel");
        Assert.True(Shown("TextHeaderLose"));
        Assert.False(Shown("PanelCompleteLevel/Star1"));
        // Losing every round gives the lose header, no star and no saved key at all, so Level2
        // stays locked.
        Assert.False(PlayerPrefs.HasKey(Key + "LevelStars0"));
        Click("PanelCompleteLevel/Map", "Level2");
        Assert.Equal("Show", Trigger("PanelWarning"));
    }

    [Fact]
    public void WithNoChargeLeftTheVideoRefillsThemAndTheGameTakesOne()
    {
        New();
        // The last charge was given just now and none is left, so the reload has nothing to give
        // back.
        PlayerPrefs.SetString(Key + "TimeLastGetCharge", DateTime.Now.ToString());
        PlayerPrefs.SetInt(Key + "NumberRemainingCharge", 0);
        GameScene.Load();
        Assert.Equal(0, Charges);
        // With zero charges, starting a game shows a rewarded video. Its reward refills the
        // charges to five and the game then takes one, leaving four.
        Assert.Contains("rewarded video", Output(() => StartGame("Standard")));
        Assert.Equal(4, Charges);
        TapUntilShown("Player1", "PanelWin");
        // The notches show the four charges left: Notch4 is fully opaque and Notch5 is
        // transparent.
        Assert.Equal(255, GameScene.Find("Notch4").GetComponent<Image>().color.a * 255, 1);
        Assert.Equal(0, GameScene.Find("Notch5").GetComponent<Image>().color.a);
    }

    [Fact]
    public void ChargesComeBackWithTheTimePassedUpToTheMaximum()
    {
        New();
        // A charge comes back every ten minutes: 25 minutes give 2, so 1 becomes 3. 100 minutes
        // would give 10 but stop at the maximum of 5. The time strings use the en-US culture that
        // New sets.
        PlayerPrefs.SetString(Key + "TimeLastGetCharge", DateTime.Now.AddMinutes(-25).ToString());
        PlayerPrefs.SetInt(Key + "NumberRemainingCharge", 1);
        GameScene.Load();
        Assert.Equal(3, Charges);
        PlayerPrefs.SetString(Key + "TimeLastGetCharge", DateTime.Now.AddMinutes(-100).ToString());
        GameScene.Load();
        Assert.Equal(5, Charges);
        // Spending one charge from full starts a fresh ten-minute wait. One second later the timer
        // reads 9:5x, and ten minutes on, the fifth charge is back.
        ForexController.singleton.RemoveCharge();
        Click("PreMenu/Play");
        GameScene.Wait(1);
        Assert.StartsWith("Next charge in 9:5", Text("MainMenu/TimerText"));
        GameScene.Wait(10 * 60);
        Assert.Equal(5, Charges);
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        // The label follows the UI culture that New sets: a Russian culture gives the Russian
        // text, and British English still gives the English one.
        New("ru-RU");
        Assert.Equal("Играть", Text("PreMenu/Play"));
        New("en-GB");
        Assert.Equal("Play", Text("PreMenu/Play"));
    }

    [Fact]
    public void GuideLinesAreDrawnInRedAlongXAndZThroughTheMachine()
    {
        New();
        StartGame("Standard");
        // Look lists the gizmo lines the scene has drawn, in the formats used here: colours as
        // 0–255 and vectors with at most one decimal.
        string look = GameScene.Look();
        Assert.Contains("gizmo line (255, 0, 0, 255): (-100, 0, 0) -> (100, 0, 0)", look);
        Assert.Contains("gizmo line (255, 0, 0, 255): (0, 0, 100) -> (0, 0, -100)", look);
    }
}
