/*
 * Runs three game modes around a cream-throwing machine, plus the panels that end each game, as a
 * singleton reached through GameManager.singleton. NewGame picks a set-up method by
 * currentTypeGame. After that, Update drives each mode as a state machine of bool flags. Taps push
 * a horizontal arrow past 30 degrees; a vertical arrow then lifts and drops, and a result panel
 * opens. In roulette, a wheel's resting angle sets how many handle turns follow. Adventures plays
 * the standard machine against timed AI taps over three rounds. Panel buttons wired in Start lead
 * through FinishGame, which resets all the scene objects the modes turned on.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set on currentTypeGame before NewGame is called; it selects the set-up method and which
    /// branches of Update, ButtonRestart and the panel methods run.
    /// </summary>
    public enum enTypeGame { STANDARD, ROULETTE, ADVENTURES }

    public BackWebCamera backWebCamera;//ссылка на компонент вебкамеры
    Camera mainCamera;//основная камера
    public Camera webCamera;//камера web
    public GameObject leftFacePhoto;//фотография лица левого игрока
    public GameObject rightFacePhoto;//фотография лица правого игрока
    [Header("Standard")]
    public GameObject machineStandard;//игровой стол для режима стандарт
    public Transform arrowHorizontalMachineStandard;//горизонтальная стрелка игрового стола
    public Transform arrowVerticalMachineStandard;//вертикальная стрелка игрового стола
    public GameObject creamMachineStandard;//обёртка игрового стола для режима стандарт
    public List<MeshRenderer> rendersMachineStandard;//список всех куполов игрового стола для режима стандарт
    public GameObject creamOnFacePlayer1;//сливки на лицо первого игрока
    public GameObject creamOnFacePlayer2;//сливки на лицо второго игрока
    public Canvas backgroundCanvas;
    /// <summary>
    /// Rest angle of the vertical standard arrow, captured when it starts to lift, so the drop
    /// phase knows where to stop.
    /// </summary>
    private Vector3 defaultVector;
    [Header("Roulette")]
    public GameObject machineRoulette;//игровой стол для режима рулетка
    public Transform arrowVerticalMachineRoulette;//вертикальная стрелка игрового стола рулетки
    public Animator handleMachineRoulette;
    public GameObject creamMachineRoulette;//обёртка игрового стола для режима рулетка
    /// <summary>
    /// Wheel transform looked up in Start under gameMenu.wheelBasis by the child name "Wheel";
    /// Update rotates it and reads its resting z angle.
    /// </summary>
    private Transform wheelTransform;
    public List<MeshRenderer> rendersMachineRoulette;//список всех куполов игрового стола для режима рулетка
    public GameObject creamOnFaceRoulette;//сливки на лицо игрока
    private Vector3 defaultFacePhotoPositionLeft;//исходная позиция предмета показывающего фото лица
    private Vector3 defaultFacePhotoPositionRight;//исходная позиция предмета показывающего фото лица
    /// <summary>
    /// Only roulette moves the face photos to these targets; FinishGame puts them back at the
    /// positions cached in Start.
    /// </summary>
    public Vector3 targetFacePhotoPositionLeft;//целевая позиция предмета показывающего текстуру лица
    public Vector3 targetFacePhotoPositionRight;//целевая позиция предмета показывающего текстуру лица
    public GameObject textHeaderTurnPlayer1;//заголовок "очередь хода" для первого игрока
    public GameObject textHeaderTurnPlayer2;//заголовок "очередь хода" для второго игрока
    [Header("UI")]
    public Animator panelWin;
    GameObject textHeaderPlayer1;
    GameObject textHeaderPlayer2;
    Button buttonMenu;
    Button buttonRestart;
    public Animator panelCompleteRound;//панель завершения раунда
    GameObject textWinPlayerCR;
    GameObject textWinAICR;
    Text textNumberLevelCR;
    Button buttonMenuCR;
    Button buttonNextCR;
    public Animator panelCompleteLevel;//панель завершения уровня
    GameObject textHeaderCompleteCL;
    GameObject textHeaderLoseCL;
    GameObject imageSubstrateCL;
    GameObject imageStar1CL;
    GameObject imageStar2CL;
    GameObject imageStar3CL;
    Button buttonMenuCL;
    Button buttonMapCL;
    public GameObject gameScreen;//экран игры
    public GameObject mainMenuScreen;//экран с основным меню
    public GameObject adventureScreen;//экран с картой

    bool isUpArrowStandard;//состояние поднятости вертикальной стрелки для режима стандарт
    bool isDownArrowStandard;//состояние опускания вертикальной стрелки для режима стандарт
    /// <summary>
    /// True while any end panel is open, whether win, round or level; it blocks taps and wheel
    /// spins and stops Update from starting a second arrow lift.
    /// </summary>
    bool isShowWinGame;//состояние отображения панели завершённой игры
    /// <summary>
    /// Set when a rewarded video is requested for an empty charge; while true, taps are allowed
    /// even with a panel open, and wheel spins are refused.
    /// </summary>
    bool isAdsShow;//состояние отображения видео рекламы
    /// <summary>
    /// Stays true from a spin until the wheel's force has decayed to zero and its points have been
    /// counted.
    /// </summary>
    bool isRotateWheel;//состояние раскрутки колеса рулетки
    bool isUpArrowRoulette;//состояние поднятости вертикальной стрелки для режима рулетка
    bool isDownArrowRoulette;//состояние опускания вертикальной стрелки для режима рулетка

    [Header("Adventures")]
    public Image faceEnemy;//лицевая текстура соперника
    [HideInInspector]
    public Sprite faceAnimState1, faceAnimState2, faceAnimPain;//лицевые текстуры соперника
    [HideInInspector]
    public float minTimerTap, maxTimerTap;//таймеры имитации игры соперника
    [HideInInspector]
    public int curNumberLevel;//текущий номер уровня для режима приключений
    /// <summary>
    /// Incremented each time the arrow passes to the positive side, where Player2Touch pushes it;
    /// reset at the start of a level and used as the star count.
    /// </summary>
    int curCountWin;//количество побед в режиме приключений
    float curTimerAnimFace;//таймер анимации лица соперника
    bool isActiveAI;//состояние активности соперника
    float timeTapAI;//таймер для совершения нажатия соперника
    /// <summary>
    /// In adventures the AI taps through Player1Touch, so true here means the AI took the round.
    /// </summary>
    bool isPlayer1Win;//состояние победы первого игрока
    /// <summary>
    /// Total handle turns left before the roulette arrow fires; it is drawn as Random.Range(7, 20),
    /// so 7 to 19, and each CompleteTurnover lowers it by one.
    /// </summary>
    int necessaryTurnHandle;//количество оборотов рукояти крутящей ролика
    /// <summary>
    /// Handle turns still owed from the current player's last spin; the turn passes to the other
    /// player only when this reaches zero.
    /// </summary>
    int curPlayerCounterTurnHandle;//текущее количество оборотов рукояти для режима рулетка
    public bool isGame;//состояние игры
    public enTypeGame currentTypeGame;//тип текущей игры
    bool isCurrentPlayerOne = true;//очередь хода первого игрока
    /// <summary>
    /// Adventure round from 1 to 3; round 3 ends with the level panel instead of the round panel.
    /// </summary>
    int curRound = 1;//текущий раунд игры для приключений

    /// <summary>
    /// Signed wheel rotation in degrees added every frame; its sign sets the spin direction, and
    /// Update decays it toward zero.
    /// </summary>
    float forceRotateWheel;//сила раскрутки колеса рулетки
    /// <summary>
    /// Counts win panels shown, so that every third one also shows a page banner.
    /// </summary>
    int counterAds;//числовой разделитель для показа рекламы

    public GameMenu gameMenu;//ссылка на компонент управления игровым меню
    public ShopMenu shopMenu;//ссылка на компонент управления магазином

    /// <summary>
    /// Set in Awake so other components can reach this manager before Start runs.
    /// </summary>
    public static GameManager singleton;

    void Awake()
    {
        singleton = this;
    }

    /// <summary>
    /// Caches panel children found by fixed names and wires their buttons. A renamed child makes
    /// Find return null, and Start then throws.
    /// </summary>
    void Start()
    {
        mainCamera = Camera.main;

        textHeaderPlayer1 = panelWin.transform.Find("TextHeaderPlayer1").gameObject;
        textHeaderPlayer2 = panelWin.transform.Find("TextHeaderPlayer2").gameObject;
        buttonMenu = panelWin.transform.Find("Menu").GetComponent<Button>();
        buttonMenu.onClick.AddListener(ButtonMenu);
        buttonRestart = panelWin.transform.Find("Restart").GetComponent<Button>();
        buttonRestart.onClick.AddListener(ButtonRestart);

        textWinPlayerCR = panelCompleteRound.transform.Find("TextWinPlayer").gameObject;
        textWinAICR = panelCompleteRound.transform.Find("TextWinAI").gameObject;
        textNumberLevelCR = panelCompleteRound.transform.Find("TextNumberLevel").GetComponent<Text>();
        buttonMenuCR = panelCompleteRound.transform.Find("Menu").GetComponent<Button>();
        buttonMenuCR.onClick.AddListener(ButtonMenu);
        buttonNextCR = panelCompleteRound.transform.Find("Next").GetComponent<Button>();
        buttonNextCR.onClick.AddListener(ButtonResume);

        textHeaderCompleteCL = panelCompleteLevel.transform.Find("TextHeaderComplete").gameObject;
        textHeaderLoseCL = panelCompleteLevel.transform.Find("TextHeaderLose").gameObject;
        imageSubstrateCL = panelCompleteLevel.transform.Find("Substrate").gameObject;
        imageStar1CL = panelCompleteLevel.transform.Find("Star1").gameObject;
        imageStar2CL = panelCompleteLevel.transform.Find("Star2").gameObject;
        imageStar3CL = panelCompleteLevel.transform.Find("Star3").gameObject;
        buttonMenuCL = panelCompleteLevel.transform.Find("Menu").GetComponent<Button>();
        buttonMenuCL.onClick.AddListener(ButtonMenu);
        buttonMapCL = panelCompleteLevel.transform.Find("Map").GetComponent<Button>();
        buttonMapCL.onClick.AddListener(ButtonMap);

        // The face photo start positions are cached here because roulette moves both photos and
        // FinishGame restores them.
        wheelTransform = gameMenu.wheelBasis.transform.Find("Wheel");

        defaultFacePhotoPositionLeft = leftFacePhoto.transform.localPosition;
        defaultFacePhotoPositionRight = rightFacePhoto.transform.localPosition;
    }

    /// <summary>
    /// Each frame advances the standard arrow lift and drop, the roulette wheel decay and arrow,
    /// and the adventure AI, each gated by its own flags.
    /// </summary>
    void Update()
    {
        // localEulerAngles.y reads back in the range 0 to 360, so the pair of checks below fires
        // only when the arrow is more than 30 degrees off zero to either side. For example, y = 40
        // or y = 300 fires, but y = 20 or y = 340 does not.
        if (arrowHorizontalMachineStandard.localEulerAngles.y > 30f)
        {
            if (arrowHorizontalMachineStandard.localEulerAngles.y < 330f && !isUpArrowStandard && !isDownArrowStandard && !isShowWinGame)
            {
                isUpArrowStandard = true;
                defaultVector = arrowVerticalMachineStandard.localEulerAngles;
                if (isActiveAI) isActiveAI = false;
                // Below 180 means the arrow was pushed positive by Player2Touch, so player 1
                // loses. With y = 40, isPlayer1Win is false and curCountWin grows; with y = 300,
                // player 1 wins.
                if (arrowHorizontalMachineStandard.localEulerAngles.y < 180f)
                {
                    isPlayer1Win = false;
                    curCountWin++;
                }
                else
                    isPlayer1Win = true;
            }
        }

        // Lift phase: z moves toward 0 at up to 200 degrees per second. Reaching 1 degree or less
        // counts as arrived, and the cream then moves from the machine onto the loser's face.
        if (isUpArrowStandard)
        {
            Vector3 newVector = arrowVerticalMachineStandard.localEulerAngles;
            newVector.z = 0f;
            arrowVerticalMachineStandard.localEulerAngles = Vector3.MoveTowards(arrowVerticalMachineStandard.localEulerAngles, newVector, 200f * Time.deltaTime);
            if (arrowVerticalMachineStandard.localEulerAngles.z <= 1f)
            {
                isUpArrowStandard = false;
                isDownArrowStandard = true;
                creamMachineStandard.SetActive(false);
                // The cream goes to the face of the player who did not win.
                if (isPlayer1Win)
                {
                    creamOnFacePlayer2.SetActive(true);
                }
                else
                {
                    creamOnFacePlayer1.SetActive(true);
                }
            }
        }
        // Drop phase: z returns to the rest angle saved at lift start at half the lift speed, and
        // then the mode's end panel opens.
        if (isDownArrowStandard)
        {
            Vector3 newVector = arrowVerticalMachineStandard.localEulerAngles;
            newVector.z = defaultVector.z;
            arrowVerticalMachineStandard.localEulerAngles = Vector3.MoveTowards(arrowVerticalMachineStandard.localEulerAngles, newVector, 100f * Time.deltaTime);
            if (arrowVerticalMachineStandard.localEulerAngles.z >= defaultVector.z)
            {
                isDownArrowStandard = false;
                // Rounds 1 and 2 show the round panel, and round 3 shows the level panel. curRound
                // itself is advanced only by ButtonResume.
                if (currentTypeGame == enTypeGame.ADVENTURES)
                {
                    if (curRound != 3) ShowPanelCompleteRound();
                    else ShowPanelCompleteLevel();
                }
                else ShowPanelWin();
            }
        }
        // The force shrinks by 10 per second toward zero and snaps to 0 inside plus or minus 0.1.
        // For example, a force of 20 stops after about 2 seconds.
        if (forceRotateWheel != 0 && isRotateWheel)
        {
            if (forceRotateWheel > 0)
            {
                forceRotateWheel -= Time.deltaTime * 10;
            }
            else if (forceRotateWheel < 0)
            {
                forceRotateWheel += Time.deltaTime * 10;
            }
            if (forceRotateWheel > -0.1f && forceRotateWheel < 0.1f)
            {
                forceRotateWheel = 0;
            }

            if (forceRotateWheel == 0)
            {
                isRotateWheel = false;
                // Points are read from the resting angle, and CheckCurrentStateRoulette then
                // starts the handle turns or passes the turn.
                curPlayerCounterTurnHandle = GetNumberPointsOnWheel(wheelTransform.localEulerAngles.z);
                CheckCurrentStateRoulette();
            }
            // The rotation is added per frame, not scaled by deltaTime, so the distance the wheel
            // spins depends on the frame rate.
            wheelTransform.localEulerAngles += Vector3.forward * forceRotateWheel;
        }
        // The roulette arrow swings z down by 200 degrees per second until it reads 280 or less,
        // puts the cream on the face, then swings back up until z passes 355 and the win panel
        // opens.
        if (isUpArrowRoulette)
        {
            arrowVerticalMachineRoulette.localEulerAngles -= Vector3.forward * 200f * Time.deltaTime;
            if (arrowVerticalMachineRoulette.localEulerAngles.z <= 280f)
            {
                isUpArrowRoulette = false;
                isDownArrowRoulette = true;
                creamOnFaceRoulette.SetActive(true);
                creamMachineRoulette.SetActive(false);
            }
        }
        if (isDownArrowRoulette)
        {
            arrowVerticalMachineRoulette.localEulerAngles += Vector3.forward * 200f * Time.deltaTime;
            if (arrowVerticalMachineRoulette.localEulerAngles.z > 355f)
            {
                isDownArrowRoulette = false;
                ShowPanelWin();
            }
        }

        // AI animation and tapping run only in adventures, while isActiveAI is true; the arrow
        // lift clears the flag.
        if (isActiveAI)
        {
            // When the arrow reads below 40 degrees, the enemy face shows the pain sprite.
            // Otherwise it blinks, holding state1 for 0.7 s and state2 for 0.1 s.
            if (arrowHorizontalMachineStandard.localEulerAngles.y < 40f)
            {
                faceEnemy.sprite = faceAnimPain;
            }
            else
            {
                if (curTimerAnimFace > 0) curTimerAnimFace -= Time.deltaTime;
                if (curTimerAnimFace <= 0f)
                {
                    if (faceEnemy.sprite == faceAnimState1)
                    {
                        faceEnemy.sprite = faceAnimState2;
                        curTimerAnimFace = 0.1f;
                    }
                    else
                    {
                        faceEnemy.sprite = faceAnimState1;
                        curTimerAnimFace = 0.7f;
                    }
                }
            }
            // When the timer runs out, the AI taps as player 1 and draws a new delay between
            // minTimerTap and maxTimerTap.
            if (timeTapAI > 0) timeTapAI -= Time.deltaTime;
            if (timeTapAI <= 0f)
            {
                Player1Touch();
                timeTapAI = Random.Range(minTimerTap, maxTimerTap);
            }
        }
    }

    /// <summary>
    /// Decides what happens next in roulette: fire the arrow, pass the turn, or play one more
    /// handle turn.
    /// </summary>
    void CheckCurrentStateRoulette()
    {
        // Once the total turns are used up, the arrow fires at whoever's turn it is, so that
        // player loses.
        if (necessaryTurnHandle == 0)
        {
            isUpArrowRoulette = true;
            return;
        }
        // When no owed turns are left, the turn passes. This happens right after a spin that
        // scored 0, or after the last owed turn; the photos and turn headers switch with it.
        if (curPlayerCounterTurnHandle == 0)
        {
            isCurrentPlayerOne = !isCurrentPlayerOne;
            if (isCurrentPlayerOne)
            {
                leftFacePhoto.SetActive(true);
                rightFacePhoto.SetActive(false);
                textHeaderTurnPlayer1.SetActive(true);
                textHeaderTurnPlayer2.SetActive(false);
            }
            else
            {
                leftFacePhoto.SetActive(false);
                rightFacePhoto.SetActive(true);
                textHeaderTurnPlayer1.SetActive(false);
                textHeaderTurnPlayer2.SetActive(true);
            }
        }
        else
        {
            // One handle animation per owed turn. CompleteTurnover is expected to run after each
            // one, and it calls back here.
            handleMachineRoulette.SetTrigger("startTurn");
        }
    }

    /// <summary>
    /// Lowers both counters by one, so the turns a player owes also use up the shared total, and
    /// then decides the next step.
    /// </summary>
    public void CompleteTurnover()
    {
        curPlayerCounterTurnHandle--;
        necessaryTurnHandle--;
        CheckCurrentStateRoulette();
    }

    /// <summary>
    /// Maps the wheel's z angle to points. Angles up to 73 give 1, up to 103 give 4, up to 179 give
    /// 2, up to 254 give 1, and up to 283 give 0; exactly 0 and anything above 283 give 2. For
    /// example, 90 gives 4 and 260 gives 0.
    /// </summary>
    int GetNumberPointsOnWheel(float _angle)
    {
        if (_angle > 0 && _angle <= 73) return 1;
        if (_angle > 73 && _angle <= 103) return 4;
        if (_angle > 103 && _angle <= 179) return 2;
        if (_angle > 179 && _angle <= 254) return 1;
        if (_angle > 254 && _angle <= 283) return 0;
        return 2;
    }

    //начинает новую игру
    public void NewGame()
    {
        isGame = true;
        isAdsShow = false;
        switch (currentTypeGame)
        {
            case enTypeGame.STANDARD: ShowScreenGameStandard(); break;
            case enTypeGame.ROULETTE: ShowScreenGameRoulette(); break;
            case enTypeGame.ADVENTURES: ShowScreenGameAdventure(); break;
        }
    }

    //завершает игру
    public void FinishGame()
    {
        // Resets the flags, cream, headers, machines and face photos of every mode, and hides the
        // one open panel, so the next NewGame starts clean.
        isGame = false;
        isActiveAI = false;
        creamMachineStandard.SetActive(true);
        creamMachineRoulette.SetActive(true);
        creamOnFacePlayer1.SetActive(false);
        creamOnFacePlayer2.SetActive(false);
        creamOnFaceRoulette.SetActive(false);
        textHeaderTurnPlayer1.SetActive(false);
        textHeaderTurnPlayer2.SetActive(false);
        backgroundCanvas.worldCamera = webCamera;
        isAdsShow = false;
        // Which panel is open is worked out from the mode and the round: an adventure before round
        // 3 has the round panel open.
        if (isShowWinGame)
        {
            if (currentTypeGame == enTypeGame.ADVENTURES && curRound != 3)
                HidePanelCompleteRound();
            else if (currentTypeGame == enTypeGame.ADVENTURES)
                HidePanelCompleteLevel();
            else
                HidePanelWin();
        }
        faceEnemy.gameObject.SetActive(false);
        arrowHorizontalMachineStandard.localEulerAngles = Vector3.zero;
        gameMenu.HideAllButtons();
        machineStandard.SetActive(false);
        machineRoulette.SetActive(false);
        backWebCamera.gameObject.SetActive(true);
        leftFacePhoto.transform.localPosition = defaultFacePhotoPositionLeft;
        rightFacePhoto.transform.localPosition = defaultFacePhotoPositionRight;
        leftFacePhoto.SetActive(false);
        rightFacePhoto.SetActive(false);
    }

    //показывает экран - подготовки игры
    public void ShowScreenWebCamera()
    {
        // Switches rendering from the main camera to the web camera for the photo step.
        backWebCamera.ActiveAr();
        mainCamera.enabled = false;
        webCamera.enabled = true;
    }

    //запускает игру после просмотра видео
    public void StartGameAfterAds()
    {
        // Refills the charge before starting again, so the charge check in the set-up method no
        // longer finds zero.
        ForexController.singleton.MaxCharge();
        NewGame();
    }

    //запускает экран - игра стандарт
    void ShowScreenGameStandard()
    {
        // With zero charge, a rewarded video is requested. StartGameAfterAds is passed as the
        // first callback and ButtonMenu as the other two, and the set-up below still runs right
        // away.
        if (ForexController.singleton.currentCharge == 0)
        {
            isAdsShow = true;
            //запуск видео рекламы
            AdsManager.singleton.ShowRewardedVideo(StartGameAfterAds, ButtonMenu, ButtonMenu, true);
        }
        ForexController.singleton.RemoveCharge();
        backWebCamera.MakePhoto();
        mainCamera.enabled = true;
        webCamera.enabled = false;
        gameMenu.ShowTwoPlayerButtons();
        machineStandard.SetActive(true);
        creamMachineStandard.SetActive(true);
        creamOnFacePlayer1.SetActive(false);
        creamOnFacePlayer2.SetActive(false);
        backgroundCanvas.worldCamera = mainCamera;
        // Every dome gets the texture of the product currently chosen in the shop.
        foreach (var item in rendersMachineStandard)
        {
            item.material.mainTexture = shopMenu.productsStandard[shopMenu.currentNumberProduct].textureMashine;
        }
        backWebCamera.gameObject.SetActive(false);
        leftFacePhoto.SetActive(true);
        rightFacePhoto.SetActive(true);
    }

    //запускает экран - игра рулетка
    void ShowScreenGameRoulette()
    {
        if (ForexController.singleton.currentCharge == 0)
        {
            isAdsShow = true;
            //запуск видео рекламы
            AdsManager.singleton.ShowRewardedVideo(StartGameAfterAds, ButtonMenu, ButtonMenu, true);
        }
        ForexController.singleton.RemoveCharge();
        backWebCamera.MakePhoto();
        mainCamera.enabled = true;
        webCamera.enabled = false;
        backgroundCanvas.worldCamera = mainCamera;
        gameMenu.ShowTwoPlayerWheel();
        machineRoulette.SetActive(true);
        creamMachineRoulette.SetActive(true);
        creamOnFaceRoulette.SetActive(false);
        foreach (var item in rendersMachineRoulette)
        {
            item.material.mainTexture = shopMenu.productsRoulette[shopMenu.currentNumberProduct].textureMashine;
        }
        // The number of handle turns until the arrow fires is drawn anew every game, from 7 to 19.
        necessaryTurnHandle = Random.Range(7, 20);
        isCurrentPlayerOne = true;
        curPlayerCounterTurnHandle = 0;
        backWebCamera.gameObject.SetActive(false);
        leftFacePhoto.SetActive(true);
        rightFacePhoto.SetActive(false);
        // In roulette only, both face photos move to their target positions, and only the current
        // player's photo is shown.
        leftFacePhoto.transform.localPosition = targetFacePhotoPositionLeft;
        rightFacePhoto.transform.localPosition = targetFacePhotoPositionRight;
        textHeaderTurnPlayer1.SetActive(true);
        textHeaderTurnPlayer2.SetActive(false);
    }

    //запускает экран - игра приключения
    void ShowScreenGameAdventure()
    {
        // Adventures takes a charge without the zero-charge video check.
        ForexController.singleton.RemoveCharge();
        mainCamera.enabled = true;
        webCamera.enabled = false;
        backgroundCanvas.worldCamera = mainCamera;
        gameMenu.ShowOnePlayerButton();
        faceEnemy.gameObject.SetActive(true);
        faceEnemy.sprite = faceAnimState1;
        machineStandard.SetActive(true);
        creamMachineStandard.SetActive(true);
        creamOnFacePlayer1.SetActive(false);
        creamOnFacePlayer2.SetActive(false);
        // The first AI tap waits a random delay so the AI does not tap on the first frame.
        timeTapAI = Random.Range(minTimerTap, maxTimerTap);
        curRound = 1;
        curCountWin = 0;
        isActiveAI = true;
        foreach (var item in rendersMachineStandard)
        {
            // Each dome picks its own random product texture, using an integer Random.Range whose
            // upper bound is exclusive.
            item.material.mainTexture = shopMenu.productsStandard[Random.Range(0, shopMenu.productsStandard.Count - 1)].textureMashine;
        }
        backWebCamera.gameObject.SetActive(false);
        leftFacePhoto.SetActive(false);
        rightFacePhoto.SetActive(true);
    }

    //игрок 1 совершает тап по экрану
    public void Player1Touch()
    {
        // Taps are refused while the arrow lifts or drops, or while a panel is open, unless a
        // video was requested. The same guard is in Player2Touch.
        if (!isUpArrowStandard && !isDownArrowStandard && (!isShowWinGame || isAdsShow))
        {
            Vector3 newAngle = arrowHorizontalMachineStandard.localEulerAngles;
            // Each tap turns the arrow by a random 0.5 to 10.5 degrees. Player 1 turns it
            // negative, and Player2Touch turns it positive.
            float newForce = Random.Range(0.5f, 10.5f);
            newAngle.y -= newForce;
            arrowHorizontalMachineStandard.localEulerAngles = newAngle;
        }
    }

    //игрок 2 совершает тап по экрану
    public void Player2Touch()
    {
        if (!isUpArrowStandard && !isDownArrowStandard && (!isShowWinGame || isAdsShow))
        {
            Vector3 newAngle = arrowHorizontalMachineStandard.localEulerAngles;
            float newForce = Random.Range(0.5f, 10.5f);
            newAngle.y += newForce;
            arrowHorizontalMachineStandard.localEulerAngles = newAngle;
        }
    }

    //совершает оборот колеса рулетки
    public void PlayerRotateWheel(float _force)
    {
        // Accepts a spin only when the wheel is at rest, no panel or video is up, and no handle
        // turns are still owed.
        if (forceRotateWheel == 0 && !isRotateWheel && !isShowWinGame && curPlayerCounterTurnHandle == 0 && !isAdsShow)
        {
            isRotateWheel = true;
            // The input is doubled, then its size is held between 8 and 35 with its sign kept. For
            // example, 3 becomes 8, and 20 becomes 35.
            _force *= 2f;

            if (_force > 0f && _force < 8f) _force = 8f;
            if (_force < 0f && _force > -8f) _force = -8f;
            if (_force > 35f) _force = 35f;
            if (_force < -35f) _force = -35f;

            forceRotateWheel = _force;
        }
    }

    //совершается тап по кнопке меню
    void ButtonMenu()
    {
        // Resets the game before leaving the game screen. In adventures, a page banner is also
        // shown.
        FinishGame();
        gameScreen.SetActive(false);
        mainMenuScreen.SetActive(true);
        if (currentTypeGame == enTypeGame.ADVENTURES)
        {
            AdsManager.singleton.ShowPageBanner();
        }
    }

    //совершается тап по кнопке карты
    void ButtonMap()
    {
        FinishGame();
        gameScreen.SetActive(false);
        adventureScreen.SetActive(true);
        // Stars are reloaded on the map so a result just saved by ShowPanelCompleteLevel is shown.
        adventureScreen.GetComponent<AdventuresMenu>().LoadLevelsStars();
        AdsManager.singleton.ShowPageBanner();
    }

    //совершается тап по кнопке перезапуска
    void ButtonRestart()
    {
        // Restart is wired only to the win panel. Each branch resets only its own mode's arrow,
        // cream and counters, and keeps the photo taken at the start of the game.
        HidePanelWin();
        if (currentTypeGame == enTypeGame.STANDARD)
        {
            // The same zero-charge video request as at game start; the reset below still runs
            // right away.
            if (ForexController.singleton.currentCharge == 0)
            {
                //запуск видео рекламы
                AdsManager.singleton.ShowRewardedVideo(StartGameAfterAds, ButtonMenu, ButtonMenu, true);
            }
            ForexController.singleton.RemoveCharge();
            arrowHorizontalMachineStandard.localEulerAngles = Vector3.zero;
            creamMachineStandard.SetActive(true);
            creamOnFacePlayer1.SetActive(false);
            creamOnFacePlayer2.SetActive(false);
        }
        else if (currentTypeGame == enTypeGame.ROULETTE)
        {
            if (ForexController.singleton.currentCharge == 0)
            {
                AdsManager.singleton.ShowRewardedVideo(StartGameAfterAds, ButtonMenu, ButtonMenu, true);
            }
            ForexController.singleton.RemoveCharge();
            necessaryTurnHandle = Random.Range(7, 20);
            isCurrentPlayerOne = true;
            creamMachineRoulette.SetActive(true);
            creamOnFaceRoulette.SetActive(false);
            curPlayerCounterTurnHandle = 0;
            leftFacePhoto.SetActive(true);
            rightFacePhoto.SetActive(false);
            textHeaderTurnPlayer1.SetActive(true);
            textHeaderTurnPlayer2.SetActive(false);
        }
        else if (currentTypeGame == enTypeGame.ADVENTURES)
        {
            // Restarting an adventure starts the level again at round 1 with no wins counted.
            arrowHorizontalMachineStandard.localEulerAngles = Vector3.zero;
            curRound = 1;
            curCountWin = 0;
            isActiveAI = true;
            creamMachineStandard.SetActive(true);
            creamOnFacePlayer1.SetActive(false);
        }
    }

    //совершается тап по кнопке продолжения игры в режиме приключения
    void ButtonResume()
    {
        // Starts the next adventure round. curRound goes up here, and Update reads it when the
        // next arrow drop finishes.
        HidePanelCompleteRound();
        curRound++;
        arrowHorizontalMachineStandard.localEulerAngles = Vector3.zero;
        creamMachineStandard.SetActive(true);
        creamOnFacePlayer1.SetActive(false);
        creamOnFacePlayer2.SetActive(false);
        isActiveAI = true;
    }

    //показывает панель завершения игры
    void ShowPanelWin()
    {
        panelWin.SetTrigger("Show");
        isShowWinGame = true;
        // Every third win panel also shows a page banner, and the counter then goes back to 0.
        counterAds++;
        if (counterAds == 3)
        {
            //показ маленького банера
            AdsManager.singleton.ShowPageBanner();
            counterAds = 0;
        }
        if (currentTypeGame == enTypeGame.STANDARD)
        {
            if (isPlayer1Win)
            {
                textHeaderPlayer1.SetActive(true);
                textHeaderPlayer2.SetActive(false);
            }
            else
            {
                textHeaderPlayer1.SetActive(false);
                textHeaderPlayer2.SetActive(true);
            }
        }
        else if (currentTypeGame == enTypeGame.ROULETTE)
        {

            // In roulette, the player whose turn it was when the arrow fired got the cream, so the
            // other player's header is shown.
            if (isCurrentPlayerOne)
            {
                textHeaderPlayer1.SetActive(false);
                textHeaderPlayer2.SetActive(true);
            }
            else
            {
                textHeaderPlayer1.SetActive(true);
                textHeaderPlayer2.SetActive(false);
            }
        }
        // Refreshes the charge display on the panel, because a charge was spent when the game
        // started.
        panelWin.GetComponentInChildren<ForexView>().UpdateView();
    }

    //скрывает панель завершения игры
    void HidePanelWin()
    {
        panelWin.SetTrigger("Hide");
        isShowWinGame = false;
    }

    //показывает панель завершения раунда
    void ShowPanelCompleteRound()
    {
        // isPlayer1Win means the AI, tapping as player 1, took the round, so the AI text is shown.
        if (isPlayer1Win)
        {
            textWinPlayerCR.SetActive(false);
            textWinAICR.SetActive(true);
        }
        else
        {
            textWinPlayerCR.SetActive(true);
            textWinAICR.SetActive(false);
        }
        // Shows the round as "1/3" or "2/3"; this panel opens only before round 3.
        textNumberLevelCR.text = curRound + "/3";
        panelCompleteRound.SetTrigger("Show");
        isShowWinGame = true;
    }

    //скрывает панель завершения раунда
    void HidePanelCompleteRound()
    {
        panelCompleteRound.SetTrigger("Hide");
        isShowWinGame = false;
    }

    //показывает панель завершения уровня в режиме приключений
    void ShowPanelCompleteLevel()
    {
        // A level with no round won counts as lost, and nothing is saved.
        if (curCountWin == 0)
        {
            textHeaderCompleteCL.SetActive(false);
            textHeaderLoseCL.SetActive(true);
        }
        else
        {
            textHeaderCompleteCL.SetActive(true);
            textHeaderLoseCL.SetActive(false);
            // Stores the best star count for this level under the project key plus "LevelStars"
            // plus the level number; GetInt gives 0 when no value is stored yet. For example, a
            // stored 1 and 3 new wins saves 3, and a stored 3 and 2 new wins keeps 3.
            PlayerPrefs.SetInt(SaveManager.singleton.GetKeyProject() + "LevelStars" + curNumberLevel, Mathf.Max(curCountWin, PlayerPrefs.GetInt(SaveManager.singleton.GetKeyProject() + "LevelStars" + curNumberLevel)));
        }
        ShowStar(curCountWin);
        panelCompleteLevel.SetTrigger("Show");
        isShowWinGame = true;
    }

    //скрывает панель завершения уровня в режиме приключений
    void HidePanelCompleteLevel()
    {
        panelCompleteLevel.SetTrigger("Hide");
        isShowWinGame = false;
    }

    //отображает звёзды в зависимости от количества побед
    void ShowStar(int _countStars)
    {
        // The star backing is shown only when at least one star is earned.
        if (_countStars == 0)
        {
            imageSubstrateCL.SetActive(false);
        }
        else
        {
            imageSubstrateCL.SetActive(true);
        }
        // All stars are hidden first, so that a smaller count after a larger one shows only its
        // own stars. Counts above 3 still show three.
        HideAllStars();
        if (_countStars > 0)
        {
            imageStar1CL.SetActive(true);
        }
        if (_countStars > 1)
        {
            imageStar2CL.SetActive(true);
        }
        if (_countStars > 2)
        {
            imageStar3CL.SetActive(true);
        }
    }

    //скрывает все активные звёзды
    void HideAllStars()
    {
        imageStar1CL.SetActive(false);
        imageStar2CL.SetActive(false);
        imageStar3CL.SetActive(false);
    }
}
