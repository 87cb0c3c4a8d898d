/*
 * Runs one pinball battle or mission round as a state that StateManager switches in and out.
 * OnActivate reads the mode from its GameStateInitializer (editor test, mission, quick battle or
 * plain battle), sets up the HUD buttons, AI difficulty table and coin rules, and starts the level
 * elements. OnUpdate then runs each frame: it waits for the camera's TargetLocator, shows the
 * intro, waits until four taps are recorded, launches the first ball, and from then on checks for
 * shakes and tops up coins. UpdateUI turns the first button press of each frame into quit,
 * continue, pause, restart, audio or editor option changes. OnDeactivate tears the round down,
 * keeping level setup when a rematch follows.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Awake must run before OnActivate and before the screen effect methods, because it fetches the
/// camera effects, the ball spawner and the tint textures they use; stateUI is only set in
/// OnActivate, so OnUpdate and UpdateUI need an activation first.
/// </summary>
[Serializable]
public class GameState : StateBase
{
    /// <summary>
    /// Value of getAI() meaning one player against the AI; the "vs" toggle switches the option
    /// between this and 0, and 0 is the value checked for two human players.
    /// </summary>
    public const int SOLO = 1;
    public float startDuration = 0.1f;
    
    /// <summary>
    /// Shared by every GameState; Awake overwrites it with the first BallSpawner found under the
    /// object, inactive children included.
    /// </summary>
    [NonSerialized] public static BallSpawner ballSpawner;
    
    /// <summary>
    /// Zeroed in Awake; this class does not change it otherwise.
    /// </summary>
    public int pickupsOnField;
    
    /// <summary>
    /// Flipped on every "vs" press, so two presses cancel out; "continue" resets the AI only when
    /// it is left true, then clears it.
    /// </summary>
    private bool aiChanged;
    
    /// <summary>
    /// Mission time limit copied from MissionOptions.Time_limit; a value above 0 shows the
    /// TimeProgress bar and is the divisor for the star thresholds in OnUpdate.
    /// </summary>
    private int gameTimer;
    
    private float startTimer;
    
    private bool gameStarted;
    
    private bool firstBallSent;
    
    private bool isEditor;
    
    public bool isUserlevel;
    
    /// <summary>
    /// Level passed in by the initializer; it is moved to the origin, given rigidbodies, and asked
    /// to spawn coins.
    /// </summary>
    private Level startedLevel;
    
    private PlayerType lastPlayerToTap;
    
    /// <summary>
    /// Gate numbers 1 to 4 in the order they were tapped; the round starts once it holds four
    /// entries, and the last entry, taken with Pop, picks who gets the first ball.
    /// </summary>
    public UnityScript.Lang.Array tapOrder = new UnityScript.Lang.Array();
    
    private bool[] tapped = new bool[4];
    
    /// <summary>
    /// False until the camera's TargetLocator reports ready; OnUpdate then reattaches the UI once
    /// and sets this.
    /// </summary>
    private bool uireinit;
    
    public bool isMission;
    
    /// <summary>
    /// With isMission, makes the option getters prefer TempData over saved options; also picks the
    /// quick battle exit path on quit.
    /// </summary>
    private bool isQuick;
    
    /// <summary>
    /// Coin mode switch: set for coin missions, cleared by stopSpawningCoins and OnDeactivate;
    /// OnUpdate only spawns and counts coins while it is true.
    /// </summary>
    private bool spawnCoins;
    
    /// <summary>
    /// Most coins on the field at once; OnActivate lowers it to maxCoinsInGame when larger, and it
    /// is 0 outside coin mode.
    /// </summary>
    private int maxCoins;
    
    /// <summary>
    /// Ceiling from MissionOptions.NumberOfCoins, compared in OnUpdate against coins currently on
    /// the field.
    /// </summary>
    private int maxCoinsInGame;
    
    /// <summary>
    /// Coins on the field: raised by what startedLevel.spawnCoins returns, lowered by removeCoin.
    /// </summary>
    private int coinsInGame;
    
    public int collectedCoins;
    
    /// <summary>
    /// Collected count that sets GameHud.gameWonByCoins; forced to 0 when coin mode is off.
    /// </summary>
    private int coinsToWin;
    
    private StateUI stateUI;
    
    /// <summary>
    /// Makes the first spawn pass call startedLevel.spawnCoins with true; later passes use false.
    /// </summary>
    private bool firstCoinSpawn = true;
    
    private Vector3 oldPos1;
    
    private Vector3 oldPos2;
    
    private Vector3 oldPos3;
    
    /// <summary>
    /// Only filled for missions; intro and pause texts read options.info when isMission is set.
    /// </summary>
    private MissionOptions options;
    
    /// <summary>
    /// While true OnUpdate skips all gameplay but still calls UpdateUI, so the pause menu stays
    /// usable.
    /// </summary>
    public bool paused;
    
    private bool tapModeOn = true;
    
    /// <summary>
    /// Set once tapOrder holds four entries; gates the first ball, shake checks and coin spawning.
    /// </summary>
    public bool gameHasStarted;
    
    private bool missionWon;
    
    /// <summary>
    /// descriptionShown makes the intro run once; descriptionKilled makes the start-of-play cleanup
    /// of intro texts and the black plane run once.
    /// </summary>
    private bool descriptionShown;
    
    private bool descriptionKilled;
    
    /// <summary>
    /// Makes the mission progress bar and star setup in OnUpdate run only on the first frame after
    /// activation.
    /// </summary>
    private bool progressSet;
    
    /// <summary>
    /// Prefab for the "press any" prompt; hideAnyTexts removes its instances by destroying the
    /// parent of each AnyButtonToContinue.
    /// </summary>
    public GameObject pressAnyText;
    
    /// <summary>
    /// Prefab for the large messages; the single-player locator holds one copy, the P1 and P2
    /// locators hold a copy each for two-player screens.
    /// </summary>
    public GameObject coolText;
    
    public GameObject coinText;
    
    public Transform coolTextLocatorSolo;
    
    public Transform coolTextLocatorP1;
    
    public Transform coolTextLocatorP2;
    
    public Transform starLocatorA;
    
    public Transform starLocatorB;
    
    public Transform starLocatorC;
    
    public Transform coinTextLocatorP1;
    
    public Transform coinTextLocatorP2;
    
    public GameObject starIcon;
    
    public GameObject blackPlane;
    
    /// <summary>
    /// Set by the first GameState to run Awake; later instances leave it unchanged.
    /// </summary>
    [NonSerialized] public static GameState instance;
    
    /// <summary>
    /// Rebuilt by SetAIdifficulties on every activation, so inspector values are replaced.
    /// </summary>
    public float[] aiDifficulties;
    
    public ParticleRenderer ballDestroyEffect;
    
    /// <summary>
    /// Image effects on the main camera, fetched in Awake; the tint, grayscale and sepia methods
    /// switch them on and off.
    /// </summary>
    private ScreenOverlay screenOverLay;
    
    private GrayscaleEffect grayScaleEffect;
    
    private SepiaToneEffect sepiaToneEffect;
    
    /// <summary>
    /// 1x1 textures used as the ScreenOverlay texture by ColorizeTheScreen.
    /// </summary>
    private Texture2D greenPixel;
    
    private Texture2D redPixel;
    
    /// <summary>
    /// The difficulty table has maxAIdifficulty + 1 entries, indices 0 to maxAIdifficulty.
    /// </summary>
    public int maxAIdifficulty = 10;
    
    public int currentAIdifficulty = 5;
    
    /// <summary>
    /// Scratch fields reused by OnUpdate for button, progress bar and divisor lookups.
    /// </summary>
    private GameObject tempGO;
    
    private ProgressBarLogic tempLog;
    
    private float tempfloat;
    
    /// <summary>
    /// Each texture is only built when missing, so repeated Awake calls reuse it; both pixels have
    /// alpha 0, and Apply(false) uploads the pixel without mipmaps.
    /// </summary>
    public virtual void MakeColorTextures()
    {
        if (!greenPixel)
        {
            greenPixel = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            greenPixel.SetPixel(0, 0, new Color(0, 1, 0, 0));
            greenPixel.Apply(false);
        }
        if (!redPixel)
        {
            redPixel = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            redPixel.SetPixel(0, 0, new Color(1, 0, 0, 0));
            redPixel.Apply(false);
        }
    }
    
    public virtual void Awake()
    {
        // Reads Camera.mainCamera directly, so a main camera carrying these effects must exist
        // when Awake runs.
        screenOverLay = (ScreenOverlay) Camera.mainCamera.GetComponent(typeof(ScreenOverlay));
        grayScaleEffect = (GrayscaleEffect) Camera.mainCamera.GetComponent(typeof(GrayscaleEffect));
        sepiaToneEffect = (SepiaToneEffect) Camera.mainCamera.GetComponent(typeof(SepiaToneEffect));
        // Indexes the first result, so at least one BallSpawner must sit under this object; with
        // none the indexing throws.
        ballSpawner = GetComponentsInChildren(typeof(BallSpawner), true)[0] as BallSpawner;
        pickupsOnField = 0;
        if (!instance)
        {
            instance = this;
        }
        MakeColorTextures();
    }
    
    /// <summary>
    /// Looks the grid up by the name "grid" each call; the null check only covers a missing
    /// GridElevator component.
    /// </summary>
    public virtual void ElevateMainGrid(bool direction)
    {
        GridElevator grid = (GridElevator) GameObject.Find("grid").GetComponent(typeof(GridElevator));
        if (grid) grid.StartMoving(direction);
    }
    
    /// <summary>
    /// Each step adds 0.03 to the one before, so with maxAIdifficulty 10 the table holds 0, 0.03,
    /// 0.06 … 0.30. The current difficulty is reset every time, to 1 for an editor test and 5
    /// otherwise.
    /// </summary>
    public virtual void SetAIdifficulties()
    {
        aiDifficulties = new float[maxAIdifficulty + 1];
        for (int i = 0; i <= maxAIdifficulty; i++)
        {
            if (i != 0)
            {
                aiDifficulties[i] = aiDifficulties[i - 1] + 0.03f;
            }
            else
            {
                aiDifficulties[i] = 0;
            }
        }
        if (isEditor)
        {
            currentAIdifficulty = 1;
        }
        else
        {
            currentAIdifficulty = 5;
        }
    }
    
    public override void OnActivate(object param)
    {
        base.OnActivate(param);
        // Sets the physics step to 0.005 s, 200 steps a second, or 0.01 s, 100 a second, on
        // devices flagged crappyDevice; OnDeactivate puts back 0.0165 s.
        if (!StateManager.instance.crappyDevice)
        {
            Time.fixedDeltaTime = 0.005f;
        }
        else
        {
            Time.fixedDeltaTime = 0.01f;
        }
        progressSet = false;
        stateUI = (StateUI) GetComponent(typeof(StateUI));
        stateUI.OnActivate();
        stateUI.ActivateButton("Info");
        // The Info button is fetched while still active so its TextMesh can be rewritten below,
        // before it is turned off again near the end of OnActivate.
        GameObject info = stateUI.getButton("Info");
        stateUI.DeactivateButton("Description");
        stateUI.DeactivateButton("Bump");
        stateUI.DeactivateButton("Vs");
        stateUI.DeactivateButton("Multiballs");
        stateUI.DeactivateButton("Pickups");
        stateUI.DeactivateButton("Quit");
        stateUI.DeactivateButton("Restart");
        // A fresh list makes each round wait for new taps; the editor and rematch paths fill it
        // straight away.
        tapOrder = new UnityScript.Lang.Array();
        descriptionShown = false;
        descriptionKilled = false;
        uireinit = false;
        collectedCoins = 0;
        firstBallSent = false;
        gameStarted = false;
        missionWon = false;
        gameHasStarted = false;
        firstCoinSpawn = true;
        MusicClips.instance.PlayMusic(EMusicTrack.BATTLE);
        // With a null param the mode flags and startedLevel keep the values from the previous
        // activation.
        if (RuntimeServices.ToBool(param))
        {
            GameStateInitializer gsi = param as GameStateInitializer;
            isEditor = gsi.isEditor;
            startedLevel = gsi.startedLevel;
            isMission = gsi.isMission;
            isQuick = gsi.isQuick;
            isUserlevel = gsi.isUserlevel;
        }
        if (isEditor) stateUI.useCustomSound();
        // The grid is only lowered on a first game; a rematch keeps the layout left by
        // OnDeactivate's rematch path.
        if (!GameHud.instance.isRematch) ElevateMainGrid(false);
        SetAIdifficulties();
        // Rigidbodies are added by broadcast to any child with AddRigidbody; OnDeactivate removes
        // them unless a rematch follows.
        startedLevel.gameObject.transform.position = Vector3.zero;
        startedLevel.gameObject.BroadcastMessage("AddRigidbody", SendMessageOptions.DontRequireReceiver);
        FadeTheLamps(false);
        // Editor tests and rematches skip the tap gate: preloading gates 1 to 4 lets OnUpdate's
        // count of four pass on the first frame, and the tap buttons stay hidden.
        if (isEditor || GameHud.instance.isRematch)
        {
            for (int i = 1; i < 5; i++)
            {
                tapOrder.Add(i);
            }
            stateUI.DeactivateButton("Tap1");
            stateUI.DeactivateButton("Tap2");
            stateUI.DeactivateButton("Tap3");
            stateUI.DeactivateButton("Tap4");
        }
        else
        {
            GameObject bSw = stateUI.getButton("Tap1");
            GameObject bSe = stateUI.getButton("Tap2");
            GameObject bNw = stateUI.getButton("Tap3");
            GameObject bNe = stateUI.getButton("Tap4");
            // The four tap buttons are mirrored copies of one layout: Tap2 flipped about Y, Tap3
            // about X, Tap4 about both.
            bSw.transform.localEulerAngles = new Vector3(0, 0, 0);
            bSe.transform.localEulerAngles = new Vector3(0, 180, 0);
            bNw.transform.localEulerAngles = new Vector3(180, 0, 0);
            bNe.transform.localEulerAngles = new Vector3(180, 180, 0);
            stateUI.ActivateButton("Tap1");
            stateUI.ActivateButton("Tap2");
            // Against the AI only Tap1 and Tap2 are shown.
            if (getAI() == SOLO)
            {
                stateUI.DeactivateButton("Tap3");
                stateUI.DeactivateButton("Tap4");
            }
            else
            {
                stateUI.ActivateButton("Tap3");
                stateUI.ActivateButton("Tap4");
            }
        }
        // An editor test always runs as a non-mission match, whatever the initializer said.
        if (isEditor)
        {
            ((TextMesh) info.GetComponentInChildren(typeof(TextMesh))).text = "Test your level";
            isMission = false;
            Scoring.instance.StartMatch(true);
        }
        else if (isMission)
        {
            stateUI.ActivateButton("Stars");
            options = startedLevel.getMissionOptions();
            ((TextMesh) info.GetComponentInChildren(typeof(TextMesh))).text = options.info.Replace("::", Environment.NewLine);
            RankingSystem ranking = options.rankingSystem;
            GameObject starsButton = null;
            starsButton = stateUI.getButton("Stars");
            // The stars button is placed by viewport fraction on the camera's near plane: lower
            // left (5%, 10%) for TimeLeft, right side (95%, 25%) for either health system; any
            // other ranking system leaves it where it was.
            if (ranking.rsystem == RSystemType.TimeLeft)
            {
                starsButton.transform.position = stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.05f, Screen.height * 0.1f, stateUI.cam.nearClipPlane));
            }
            else if (ranking.rsystem == RSystemType.HealthLeft)
            {
                starsButton.transform.position = stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.95f, Screen.height * 0.25f, stateUI.cam.nearClipPlane));
            }
            else if (ranking.rsystem == RSystemType.TotalHealthLeft)
            {
                starsButton.transform.position = stateUI.cam.ScreenToWorldPoint(new Vector3(Screen.width * 0.95f, Screen.height * 0.25f, stateUI.cam.nearClipPlane));
            }
            gameTimer = options.Time_limit;
            GameHud.instance.time = gameTimer;
            if (gameTimer > 0)
            {
                stateUI.ActivateButton("TimeProgress");
            }
            // Every mission type except CoinsBeforeTimeRunsOut starts the match with
            // StartMatch(false) and energy lights; among those only CoinsBeforeDefeat also turns
            // coins on. CoinsBeforeTimeRunsOut uses StartMatch(true) and always spawns coins.
            if (options.missionType != MissionType.CoinsBeforeTimeRunsOut)
            {
                Scoring.instance.StartMatch(false);
                GameHud.instance.SetEnergyLights(true);
                if (options.missionType == MissionType.CoinsBeforeDefeat)
                {
                    spawnCoins = true;
                    GameHud.instance.spawnCoins = true;
                    maxCoins = options.MaxCoinsAtOnce;
                    maxCoinsInGame = options.NumberOfCoins;
                    coinsToWin = options.missionParameter;
                    // Caps coins on the field at the mission's total: MaxCoinsAtOnce 5 with
                    // NumberOfCoins 3 gives maxCoins 3.
                    if (maxCoins > maxCoinsInGame) maxCoins = maxCoinsInGame;
                }
                else
                {
                    spawnCoins = false;
                    GameHud.instance.spawnCoins = false;
                }
            }
            else
            {
                if (getAI() == SOLO)
                {
                    ((TextMesh) info.GetComponentInChildren(typeof(TextMesh))).text = "Defeat AI";
                }
                else
                {
                    ((TextMesh) info.GetComponentInChildren(typeof(TextMesh))).text = "Defeat the other player!";
                }
                Scoring.instance.StartMatch(true);
                spawnCoins = true;
                GameHud.instance.spawnCoins = true;
                maxCoins = options.MaxCoinsAtOnce;
                maxCoinsInGame = options.NumberOfCoins;
                coinsToWin = options.missionParameter;
                if (maxCoins > maxCoinsInGame) maxCoins = maxCoinsInGame;
            }
        }
        else
        {
            isMission = false;
            Scoring.instance.StartMatch(false);
            GameHud.instance.SetEnergyLights(true);
        }
        // Outside coin mode all coin limits are zeroed and the HUD flag cleared; in coin mode the
        // field count restarts at 0 and the coin bar is shown unless the jackpot is running.
        if (!spawnCoins)
        {
            coinsToWin = 0;
            GameHud.instance.spawnCoins = false;
            maxCoins = 0;
            maxCoinsInGame = 0;
        }
        else
        {
            if (!Scoring.instance.jackpot)
            {
                stateUI.ActivateButton("CoinProgress");
            }
            coinsInGame = 0;
        }
        stateUI.DeactivateButton("Info");
        // Non-mission rounds pick the start sound by player count; missions always use the mission
        // sound.
        if (!isMission)
        {
            if (getAI() == SOLO)
            {
                SfxClips.instance.PlaySfx(SoundEffect.battleStartSinglePlayer);
            }
            else
            {
                SfxClips.instance.PlaySfx(SoundEffect.battleStartTwoPlayers);
            }
        }
        else
        {
            SfxClips.instance.PlaySfx(SoundEffect.missionStart);
        }
        // Expects a child named Elements; OnDeactivate later broadcasts SetElementRunning false to
        // the same child.
        Transform elements = startedLevel.transform.Find("Elements");
        elements.BroadcastMessage("SetElementRunning", true, SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Each ball gets a destroy effect at its position and is then handed to the spawner's BallOut.
    /// </summary>
    public virtual void DestroyBalls()
    {
        BallLogic[] balls = (BallLogic[]) FindObjectsOfType(typeof(BallLogic));
        if (balls.Length > 0)
        {
            foreach (BallLogic ball in balls)
            {
                Instantiate(ballDestroyEffect, ball.gameObject.transform.position, Quaternion.identity);
                ballSpawner.BallOut(ball.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Pausing works by freezing each ball and the camera tilt; Time.timeScale is set to 1 both
    /// ways, so time itself keeps running.
    /// </summary>
    public virtual void PauseGame(bool val)
    {
        BallLogic[] balls = (BallLogic[]) FindObjectsOfType(typeof(BallLogic));
        foreach (BallLogic ball in balls)
        {
            ball.Freeze(val);
        }
        CameraTilting.instance.Pause(val);
        Time.timeScale = 1;
    }
    
    /// <summary>
    /// Coroutine; GameIntro starts it so two-player intro texts clear after one second of scaled
    /// time.
    /// </summary>
    public virtual IEnumerator DelayedCoolTextDestroy(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        DestroyCoolTexts();
    }
    
    /// <summary>
    /// Asks each CoolText and CoinText in the scene to GoAway rather than destroying them directly.
    /// </summary>
    public virtual void DestroyCoolTexts()
    {
        CoolText[] coolTexts = (CoolText[]) FindObjectsOfType(typeof(CoolText));
        if (coolTexts.Length > 0)
        {
            foreach (CoolText coolText in coolTexts)
            {
                coolText.GoAway();
            }
        }
        CoinText[] coinTexts = (CoinText[]) FindObjectsOfType(typeof(CoinText));
        if (coinTexts.Length > 0)
        {
            foreach (CoinText coinText in coinTexts)
            {
                coinText.GoAway();
            }
        }
    }
    
    public virtual void DestroyStars()
    {
        StarIcon[] starIcons = (StarIcon[]) FindObjectsOfType(typeof(StarIcon));
        if (starIcons.Length > 0)
        {
            foreach (StarIcon starIcon in starIcons)
            {
                Destroy(starIcon.gameObject);
            }
        }
    }
    
    /// <summary>
    /// A camera shake runs on every call, even with no balls in play.
    /// </summary>
    public virtual void BumpBalls()
    {
        CameraTilting.Shake(0.75f, 10f, 5f);
        BallLogic[] balls = (BallLogic[]) FindObjectsOfType(typeof(BallLogic));
        if (balls != null && balls.Length > 0)
        {
            foreach (BallLogic ball in balls)
            {
                ball.BumpBall();
            }
        }
    }
    
    /// <summary>
    /// Both showing and hiding go through FadeAway.FadeOutLamps on blackPlane; true during intro
    /// and pause, false when play starts, resumes or quits.
    /// </summary>
    public virtual void ShowBlackPlane(bool val)
    {
        FadeAway fadeAway = (FadeAway) blackPlane.GetComponent(typeof(FadeAway));
        fadeAway.FadeOutLamps(val);
    }
    
    public virtual void FadeTheLamps(bool fDirection)
    {
    }
    
    public virtual void GrayscaleTheScreen(bool really)
    {
        grayScaleEffect.enabled = really;
    }
    
    public virtual void RemoveColorEffects()
    {
        grayScaleEffect.enabled = false;
        screenOverLay.enabled = false;
        sepiaToneEffect.enabled = false;
    }
    
    public virtual void SepiazeTheScreen(bool really)
    {
        sepiaToneEffect.enabled = really;
    }
    
    /// <summary>
    /// The texture is chosen first and the overlay enabled after; with really false the overlay is
    /// turned off whichever color was picked.
    /// </summary>
    public virtual void ColorizeTheScreen(bool really, bool isRed)
    {
        if (isRed)
        {
            screenOverLay.texture = redPixel;
            screenOverLay.enabled = really;
        }
        else
        {
            screenOverLay.texture = greenPixel;
            screenOverLay.enabled = really;
        }
    }
    
    /// <summary>
    /// Order of teardown: the mission is reset, coins stopped, camera tilt off and TargetLocator
    /// back on so the next activation waits for it again, then balls, pickups and level elements
    /// are stopped and walls fixed.
    /// </summary>
    public override void OnDeactivate()
    {
        base.OnDeactivate();
        GameHud.instance.ResetFlippers();
        if (isMission)
        {
            ((MissionState) GameObject.Find("MissionState").GetComponent(typeof(MissionState))).resetMission();
        }
        spawnCoins = false;
        GameHud.instance.spawnCoins = false;
        ((CameraTilting) Camera.main.GetComponent(typeof(CameraTilting))).enabled = false;
        ((TargetLocator) Camera.main.GetComponent(typeof(TargetLocator))).enabled = true;
        DestroyBalls();
        PickupSpawnLogic.instance.SendThemAway();
        Transform elements = startedLevel.transform.Find("Elements");
        elements.BroadcastMessage("SetElementRunning", false, SendMessageOptions.DontRequireReceiver);
        elements.BroadcastMessage("FixAllWalls", SendMessageOptions.DontRequireReceiver);
        // A rematch keeps the fences, grids, rigidbodies, mode flags and music so OnActivate can
        // reuse them; otherwise the level returns to its menu setup.
        if (!GameHud.instance.isRematch)
        {
            startedLevel.SwitchFences(true);
            StateManager.instance.SwitchGrids(2, true);
            startedLevel.gameObject.BroadcastMessage("RemoveRigidbody", SendMessageOptions.DontRequireReceiver);
            isQuick = false;
            isMission = false;
            MusicClips.instance.PlayMusic(EMusicTrack.MENU);
        }
        if (!Scoring.instance.jackpot)
        {
            stateUI.DeactivateButton("Stars");
        }
        stateUI.DeactivateButton("CoinProgress");
        stateUI.DeactivateButton("TimeProgress");
        stateUI.exitUI();
        // Restores the physics step changed in OnActivate.
        Time.fixedDeltaTime = 0.0165f;
    }
    
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!paused)
        {
            GameHud.instance.OnUpdate();
            // Until the locator is ready nothing here besides the progress setup runs; on the
            // ready frame the UI is reattached, the locator disabled, glow items released and
            // fences lowered (kept on rematch).
            if (!uireinit)
            {
                if (((TargetLocator) Camera.main.GetComponent(typeof(TargetLocator))).IsReady())
                {
                    stateUI.initToParent();
                    ((TargetLocator) Camera.main.GetComponent(typeof(TargetLocator))).enabled = false;
                    uireinit = true;
                    startedLevel.glowCombinator.ReleaseDynamicItems();
                    if (!GameHud.instance.isRematch) startedLevel.SwitchFences(false);
                }
                if (isMission && !progressSet)
                {
                    progressSet = true;
                    tempGO = stateUI.getButton("TimeProgress");
                    tempLog = (ProgressBarLogic) tempGO.GetComponentInChildren(typeof(ProgressBarLogic));
                    // Star thresholds become fractions of the time bar: a 60 s limit with stars3
                    // 45 and stars2 30 gives SetLimits(1, 0.75, 0.5); tempfloat keeps the division
                    // in floating point.
                    if (gameTimer > 0)
                    {
                        if (options.rankingSystem.rsystem == RSystemType.TimeLeft && !Scoring.instance.jackpot)
                        {
                            tempfloat = gameTimer;
                            tempLog.SetLimits(1f, options.rankingSystem.stars3 / tempfloat, options.rankingSystem.stars2 / tempfloat);
                        }
                        else
                        {
                            tempLog.SetTime(1f);
                        }
                    }
                    if (spawnCoins)
                    {
                        if (!Scoring.instance.jackpot)
                        {
                            tempGO = stateUI.getButton("CoinProgress");
                            tempLog = (ProgressBarLogic) tempGO.GetComponentInChildren(typeof(ProgressBarLogic));
                            tempLog.SetTime(0);
                        }
                    }
                    // Starts the star bar showing three stars to gain.
                    if (!Scoring.instance.jackpot)
                    {
                        tempGO = stateUI.getButton("Stars");
                        ((starbar) tempGO.GetComponentInChildren(typeof(starbar))).starsToGet(3);
                        ((starbar) tempGO.GetComponentInChildren(typeof(starbar))).updateStarsToGain();
                    }
                }
            }
            // Fires once after the start. A normal game pops the last gate tapped: 1 or 2 serves
            // P1, 3 or 4 serves P2. Rematches and editor runs serve the previous winner when p1won
            // is set, otherwise P2. Camera tilt, the HUD timer and the Pause button start here.
            if (!firstBallSent && gameHasStarted)
            {
                if (!GameHud.instance.isRematch && !GameHud.instance.runningFromEditor)
                {
                    int Gate = RuntimeServices.UnboxInt32(tapOrder.Pop());
                    if (Gate == 1 || Gate == 2)
                    {
                        ballSpawner.Spawn(PlayerType.P1);
                    }
                    else
                    {
                        ballSpawner.Spawn(PlayerType.P2);
                    }
                }
                else if (GameHud.instance.p1won)
                {
                    ballSpawner.Spawn(PlayerType.P1);
                }
                else
                {
                    ballSpawner.Spawn(PlayerType.P2);
                }
                ((CameraTilting) Camera.main.GetComponent(typeof(CameraTilting))).enabled = true;
                firstBallSent = true;
                GameHud.instance.startTimer = true;
                stateUI.ActivateButtonWithAnim("Pause");
            }
            if (gameHasStarted)
            {
                // Shake detection stops once the HUD reports game over.
                if (!GameHud.instance.gameOver) CheckShake();
                if (!descriptionKilled)
                {
                    DestroyCoolTexts();
                    descriptionKilled = true;
                    ShowBlackPlane(false);
                }
                if (spawnCoins)
                {
                    // Bar fill is collected over target, e.g. 4 of 10 coins gives 0.4.
                    if (coinsToWin > 0 && !Scoring.instance.jackpot)
                    {
                        tempGO = stateUI.getButton("CoinProgress");
                        tempLog = (ProgressBarLogic) tempGO.GetComponentInChildren(typeof(ProgressBarLogic));
                        tempfloat = collectedCoins;
                        tempLog.UpdateBar(tempfloat / coinsToWin);
                    }
                    // The first pass spawns up to maxCoins; after that the round is won once
                    // collected reaches coinsToWin.
                    if (firstCoinSpawn)
                    {
                        coinsInGame += startedLevel.spawnCoins(maxCoins, true);
                        firstCoinSpawn = false;
                    }
                    else if (collectedCoins >= coinsToWin) GameHud.instance.gameWonByCoins = true;
                    else
                    {
                        // More coins only come while field plus collected is below the target and
                        // the field holds fewer than maxCoins. Example with maxCoins 3,
                        // maxCoinsInGame 3: one coin on the field gives 1 + 3 > 3, so 3 − 1 = 2
                        // are requested; with maxCoinsInGame 12 the full 3 would be requested. The
                        // returned count is added to the field count.
                        if (coinsInGame + collectedCoins < coinsToWin)
                        {
                            if (coinsInGame < maxCoins)
                            {
                                if (coinsInGame + maxCoins > maxCoinsInGame)
                                {
                                    if (maxCoinsInGame - coinsInGame > 0)
                                    {
                                        coinsInGame += startedLevel.spawnCoins(maxCoinsInGame - coinsInGame, false);
                                    }
                                }
                                else
                                {
                                    coinsInGame += startedLevel.spawnCoins(maxCoins, false);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The intro waits for the camera locator, and the round waits for four recorded
                // taps.
                if (!descriptionShown && ((TargetLocator) Camera.main.GetComponent(typeof(TargetLocator))).IsReady())
                {
                    descriptionShown = true;
                    GameIntro();
                }
                if (tapOrder.length >= 4)
                {
                    gameHasStarted = true;
                }
            }
        }
        // Runs even while paused so Continue, Quit and Audio still respond.
        UpdateUI();
    }
    
    public virtual void GameIntro()
    {
        ShowBlackPlane(true);
        // All three grids are switched off for the intro.
        StateManager.instance.SwitchGrids(0, false);
        StateManager.instance.SwitchGrids(1, false);
        StateManager.instance.SwitchGrids(2, false);
        // Text is "Beat your opponent!" by default, "Beat the A.I." against the AI, and the
        // mission info for missions; only non-mission two-player intros are removed after one
        // second.
        string introText = "Beat your opponent!";
        if (getAI() == SOLO) introText = "Beat the A.I.";
        if (isMission)
        {
            introText = options.info;
        }
        else
        {
            if (getAI() == 0) StartCoroutine(DelayedCoolTextDestroy(1f));
        }
        if (getAI() == SOLO)
        {
            SpawnCoolText(introText);
        }
        else
        {
            SpawnCoolText(introText, introText);
        }
    }
    
    public virtual void UpdateUI()
    {
        // Only the first entry of the returned list is read; the commands are matched
        // case-sensitively, with "Quit" and "Accept" capitalized and the rest lowercase.
        UnityScript.Lang.Array buttons = stateUI.OnUpdate();
        string command = null;
        if (!RuntimeServices.EqualityOperator(buttons, null))
        {
            int i = 0;
            IEnumerator iterator = UnityRuntimeServices.GetEnumerator(buttons);
            while (iterator.MoveNext())
            {
                object button = iterator.Current;
                if (i == 0)
                {
                    UIbuttoninfo bi = button as UIbuttoninfo;
                    UnityRuntimeServices.Update(iterator, button);
                    command = bi.command;
                    i++;
                }
            }
            // Quitting clears audio pause, overlays, all round buttons and texts, unfreezes play
            // and clears the rematch and coin-win flags before leaving for the state that matches
            // the mode.
            if (command == "Quit" || command == "Accept")
            {
                if (isEditor) stateUI.playButtonSound(1);
                AudioListener.pause = false;
                ShowBlackPlane(false);
                // The games played statistic is only written when it is 0, which sets it to 1.
                if (PlayerWrapper.getStatistic(GameStatistics.GAMES_PLAYED) == 0) PlayerWrapper.setStatistic(GameStatistics.GAMES_PLAYED, PlayerWrapper.getStatistic(GameStatistics.GAMES_PLAYED) + 1);
                stateUI.DeactivateButton("Audio");
                stateUI.DeactivateButton("PauseBar");
                stateUI.DeactivateButtonWithAnim("Quit");
                stateUI.DeactivateButton("Accept");
                stateUI.DeactivateButton("Continue");
                stateUI.DeactivateButton("Info");
                stateUI.DeactivateButton("Clock");
                stateUI.DeactivateButton("Stars");
                stateUI.DeactivateButton("TimeProgress");
                stateUI.DeactivateButton("CoinProgress");
                stateUI.DeactivateButton("Restart");
                if (isEditor)
                {
                    stateUI.DeactivateButtonWithAnim("Vs");
                    stateUI.DeactivateButtonWithAnim("Multiballs");
                    stateUI.DeactivateButtonWithAnim("Pickups");
                }
                else
                {
                    stateUI.DeactivateButton("Vs");
                    stateUI.DeactivateButton("Multiballs");
                    stateUI.DeactivateButton("Pickups");
                }
                hideAnyTexts();
                DestroyCoolTexts();
                FadeTheLamps(true);
                PauseGame(false);
                GameHud.instance.isRematch = false;
                GameHud.instance.gameWonByCoins = false;
                stateUI.groupToParent = false;
                paused = false;
                if (isMission)
                {
                    // Missions return to MissionState with fromGameState set; quick battles reset
                    // QuickBattleState and go to the menu; other rounds go to EditorState when run
                    // from the editor, else LevelState.
                    StateManager.instance.SetState(typeof(MissionState));
                    MissionState.fromGameState = true;
                }
                else if (isQuick)
                {
                    ((QuickBattleState) GameObject.Find("QuickBattleState").GetComponent(typeof(QuickBattleState))).Reset();
                    StateManager.instance.SetState(typeof(MenuState));
                }
                else
                {
                    StateManager.instance.SetState(!GameHud.instance.runningFromEditor ? typeof(LevelState) : typeof(EditorState));
                }
            }
            else if (command == "Bump")
            {
                return;
            }
            else if (command == "continue")
            {
                if (isEditor) stateUI.playButtonSound(1);
                // Resets AI only when the "vs" toggle was pressed an odd number of times during
                // the pause.
                if (aiChanged) resetAI();
                aiChanged = false;
                ShowBlackPlane(false);
                AudioListener.pause = false;
                stateUI.DeactivateButtonWithAnim("Audio");
                stateUI.DeactivateButtonWithAnim("PauseBar");
                stateUI.DeactivateButtonWithAnim("Info");
                stateUI.DeactivateButtonWithAnim("Quit");
                stateUI.DeactivateButtonWithAnim("Continue");
                if (isEditor)
                {
                    stateUI.DeactivateButtonWithAnim("Vs");
                    stateUI.DeactivateButtonWithAnim("Multiballs");
                    stateUI.DeactivateButtonWithAnim("Pickups");
                }
                else
                {
                    stateUI.DeactivateButton("Vs");
                    stateUI.DeactivateButton("Multiballs");
                    stateUI.DeactivateButton("Pickups");
                }
                // Restores the buttons pause hid, the time bar only with a timer and the coin bar
                // only in coin mode without jackpot.
                stateUI.ActivateButtonWithAnim("Pause");
                if (gameTimer > 0) stateUI.ActivateButtonWithAnim("TimeProgress");
                if (spawnCoins && !Scoring.instance.jackpot) stateUI.ActivateButtonWithAnim("CoinProgress");
                PauseGame(false);
                DestroyCoolTexts();
                paused = false;
            }
            else if (command == "pause")
            {
                // Pause freezes play, shows the info or "Game Paused" text once or mirrored for
                // two players, mutes audio and swaps the HUD to the pause menu.
                if (isEditor) stateUI.playButtonSound(1);
                ShowBlackPlane(true);
                PauseGame(true);
                DestroyCoolTexts();
                string pauseText = "Game Paused";
                if (isMission) {
                    pauseText = options.info;
                }
                if (getAI() == SOLO || isEditor)
                {
                    SpawnCoolText(pauseText);
                }
                else
                {
                    SpawnCoolText(pauseText, pauseText);
                }
                AudioListener.pause = true;
                paused = true;
                stateUI.ActivateButtonWithAnim("Audio");
                stateUI.DeactivateButtonWithAnim("Pause");
                stateUI.DeactivateButtonWithAnim("CoinProgress");
                stateUI.DeactivateButtonWithAnim("TimeProgress");
                stateUI.ActivateButtonWithAnim("Quit");
                stateUI.ActivateButtonWithAnim("Continue");
                GameObject vsButton = null;
                if (isEditor)
                {
                    GameObject tempButton = null;
                    stateUI.ActivateButtonWithAnim("Vs");
                    vsButton = stateUI.getButton("Vs");
                    // Each editor option button gets its first child tagged UIButton and its
                    // GUIplane renderers turned on before use.
                    vsButton.transform.GetChild(0).tag = "UIButton";
                    foreach (Transform child in vsButton.transform.GetChild(0))
                    {
                        if (child.gameObject.name.Equals("GUIplane"))
                        {
                            child.renderer.enabled = true;
                        }
                    }
                    stateUI.ActivateButtonWithAnim("Multiballs");
                    vsButton = stateUI.getButton("Multiballs");
                    vsButton.transform.GetChild(0).tag = "UIButton";
                    foreach (Transform child in vsButton.transform.GetChild(0))
                    {
                        if (child.gameObject.name.Equals("GUIplane"))
                        {
                            child.renderer.enabled = true;
                        }
                    }
                    stateUI.ActivateButtonWithAnim("Pickups");
                    vsButton = stateUI.getButton("Pickups");
                    vsButton.transform.GetChild(0).tag = "UIButton";
                    foreach (Transform child in vsButton.transform.GetChild(0))
                    {
                        if (child.gameObject.name.Equals("GUIplane"))
                        {
                            child.renderer.enabled = true;
                        }
                    }
                    tempButton = stateUI.getButton("Multiballs");
                    ((TextMesh) tempButton.transform.GetChild(0).FindChild("multiballs").GetComponent(typeof(TextMesh))).text = getMultiballs().ToString();
                    string pickupText = null;
                    // Pickup level 1, 2 and 3 shows MIN, MED and MAX; any other value shows OFF.
                    if (getPickups() == 1) pickupText = "MIN";
                    else if (getPickups() == 2) pickupText = "MED";
                    else if (getPickups() == 3) pickupText = "MAX";
                    else pickupText = "OFF";
                    tempButton = stateUI.getButton("Pickups");
                    ((TextMesh) tempButton.transform.GetChild(0).FindChild("pickups").GetComponent(typeof(TextMesh))).text = pickupText;
                    tempButton = stateUI.getButton("Vs");
                    // The Vs button hides the icon of the mode not in use.
                    if (getAI() == SOLO)
                    {
                        tempButton.transform.GetChild(0).FindChild("GUIPlaneHuman").renderer.enabled = false;
                    }
                    else
                    {
                        tempButton.transform.GetChild(0).FindChild("GUIPlaneComp").renderer.enabled = false;
                    }
                }
                else
                {
                    stateUI.DeactivateButton("Vs");
                    stateUI.DeactivateButton("Multiballs");
                    stateUI.DeactivateButton("Pickups");
                }
            }
            else if (command == "restart")
            {
                // Logs the restart by player count, hides the pause menu and sets isRematch before
                // re-entering GameState, which the rematch branches of OnDeactivate and OnActivate
                // read.
                if (getAI() == SOLO)
                {
                    StateManager.instance.LogFlurry("Solo Battle RESTARTED", false);
                }
                else
                {
                    StateManager.instance.LogFlurry("Multi Battle RESTARTED", false);
                }
                if (isEditor) stateUI.playButtonSound(1);
                stateUI.DeactivateButton("Audio");
                stateUI.DeactivateButton("Quit");
                stateUI.DeactivateButton("Restart");
                if (isEditor)
                {
                    stateUI.DeactivateButtonWithAnim("Vs");
                    stateUI.DeactivateButtonWithAnim("Multiballs");
                    stateUI.DeactivateButtonWithAnim("Pickups");
                }
                else
                {
                    stateUI.DeactivateButton("Vs");
                    stateUI.DeactivateButton("Multiballs");
                    stateUI.DeactivateButton("Pickups");
                }
                stateUI.ActivateButtonWithAnim("Pause");
                GameHud.instance.isRematch = true;
                StateManager.instance.SetState(typeof(GameState));
            }
            else if (command == "audio")
            {
                GameObject tempButton = stateUI.getButton("Audio");
                ((AudioToggle) tempButton.GetComponentInChildren(typeof(AudioToggle))).ToggleAudio();
                if (isEditor) stateUI.playButtonSound(1);
            }
            else if (isEditor)
            {
                // Editor-only option changes, each written to saved options right away.
                if (command == "pickups")
                {
                    stateUI.playButtonSound(2);
                    int tempPickups = getPickups();
                    tempPickups++;
                    // Cycles 0, 1, 2, 3 and back to 0.
                    if (tempPickups > 3) tempPickups = 0;
                    string tempStr = null;
                    if (tempPickups == 1) tempStr = "MIN";
                    else if (tempPickups == 2) tempStr = "MED";
                    else if (tempPickups == 3) tempStr = "MAX";
                    else tempStr = "OFF";
                    GameObject tempObj = stateUI.getButton("Pickups");
                    tempObj = tempObj.transform.GetChild(0).gameObject;
                    ((TextMesh) tempObj.transform.FindChild("pickups").GetComponent(typeof(TextMesh))).text = tempStr;
                    PlayerWrapper.setOption(GameOptions.PICKUPS, tempPickups);
                }
                else if (command == "multiballs")
                {
                    stateUI.playButtonSound(2);
                    GameObject tempObj = stateUI.getButton("Multiballs");
                    tempObj = tempObj.transform.GetChild(0).gameObject;
                    int tempMultiballs = getMultiballs();
                    tempMultiballs++;
                    // Cycles from 1 up to the MAXMULTIBALLS option, then back to 1; with a maximum
                    // of 4, 4 becomes 1.
                    if (tempMultiballs > PlayerWrapper.getOption(GameOptions.MAXMULTIBALLS)) tempMultiballs = 1;
                    ((TextMesh) tempObj.transform.FindChild("multiballs").GetComponent(typeof(TextMesh))).text = tempMultiballs.ToString();
                    PlayerWrapper.setOption(GameOptions.MULTIBALLS, tempMultiballs);
                }
                else if (command == "vs")
                {
                    aiChanged = !aiChanged;
                    stateUI.playButtonSound(2);
                    GameObject tempObj = stateUI.getButton("Vs");
                    tempObj = tempObj.transform.GetChild(0).gameObject;
                    // Swaps the AGAINSTAI option between 1 and 0 and shows the matching icon.
                    if (getAI() == SOLO)
                    {
                        PlayerWrapper.setOption(GameOptions.AGAINSTAI, 0);
                        tempObj.transform.FindChild("GUIPlaneComp").renderer.enabled = false;
                        tempObj.transform.FindChild("GUIPlaneHuman").renderer.enabled = true;
                    }
                    else
                    {
                        PlayerWrapper.setOption(GameOptions.AGAINSTAI, 1);
                        tempObj.transform.FindChild("GUIPlaneComp").renderer.enabled = true;
                        tempObj.transform.FindChild("GUIPlaneHuman").renderer.enabled = false;
                    }
                }
            }
        }
    }
    
    public virtual void SpawnGlowPlane()
    {
    }
    
    /// <summary>
    /// Two copies, one per player locator, each with its own text.
    /// </summary>
    public virtual void SpawnCoolText(string textP1, string textP2)
    {
        GameObject newText = (GameObject) Instantiate(coolText, coolTextLocatorP1.position, coolTextLocatorP1.rotation);
        GameObject newText2 = (GameObject) Instantiate(coolText, coolTextLocatorP2.position, coolTextLocatorP2.rotation);
        ((CoolText) newText.GetComponent(typeof(CoolText))).TextToPrint(textP1);
        ((CoolText) newText2.GetComponent(typeof(CoolText))).TextToPrint(textP2);
    }
    
    public virtual void SpawnCoolText(string textP1, string textP2, Color textColorA, Color textColorB)
    {
        GameObject newText = (GameObject) Instantiate(coolText, coolTextLocatorP1.position, coolTextLocatorP1.rotation);
        GameObject newText2 = (GameObject) Instantiate(coolText, coolTextLocatorP2.position, coolTextLocatorP2.rotation);
        ((CoolText) newText.GetComponent(typeof(CoolText))).TextToPrint(textP1, textColorA);
        ((CoolText) newText2.GetComponent(typeof(CoolText))).TextToPrint(textP2, textColorB);
    }
    
    /// <summary>
    /// One copy at the single-player locator.
    /// </summary>
    public virtual void SpawnCoolText(string text)
    {
        GameObject newText = (GameObject) Instantiate(coolText, coolTextLocatorSolo.position, coolTextLocatorSolo.rotation);
        ((CoolText) newText.GetComponent(typeof(CoolText))).TextToPrint(text);
    }
    
    public virtual void SpawnCoolText(string text, Color textColor)
    {
        GameObject newText = (GameObject) Instantiate(coolText, coolTextLocatorSolo.position, coolTextLocatorSolo.rotation);
        ((CoolText) newText.GetComponent(typeof(CoolText))).TextToPrint(text, textColor);
    }
    
    /// <summary>
    /// With a human opponent (getAI() 0) the coin text goes to the collecting player's side;
    /// against the AI it always uses the P1 locator, which is also passed to CoinText.
    /// </summary>
    public virtual void SpawnCoinText(int theAmount, bool isPlayerOne)
    {
        Transform coinTextLocator = null;
        if (getAI() == 0)
        {
            if (isPlayerOne)
            {
                coinTextLocator = coinTextLocatorP1;
            }
            else
            {
                coinTextLocator = coinTextLocatorP2;
            }
        }
        else
        {
            coinTextLocator = coinTextLocatorP1;
        }
        GameObject newText = (GameObject) Instantiate(coinText, coinTextLocator.position, coinTextLocator.rotation);
        ((CoinText) newText.GetComponent(typeof(CoinText))).SetCoinAmount(theAmount, coinTextLocator);
    }
    
    /// <summary>
    /// Spawns at starLocatorA with setting 0.
    /// </summary>
    public virtual void SpawnStar()
    {
        GameObject newStarIcon = (GameObject) Instantiate(starIcon, starLocatorA.position, starLocatorA.rotation);
        ((StarIcon) newStarIcon.GetComponent(typeof(StarIcon))).Settings(0);
    }
    
    /// <summary>
    /// Clears only this class's flag, so OnUpdate stops spawning and counting coins;
    /// GameHud.spawnCoins is left as is.
    /// </summary>
    public virtual void stopSpawningCoins()
    {
        spawnCoins = false;
    }
    
    /// <summary>
    /// Moves one coin from the field count to the collected count.
    /// </summary>
    public virtual void removeCoin()
    {
        coinsInGame--;
        collectedCoins++;
    }
    
    public virtual MissionOptions getOptions()
    {
        return options;
    }
    
    public virtual int coinsGained()
    {
        return collectedCoins;
    }
    
    public virtual void CheckShake()
    {
        // Input.acceleration is in g, so a total above 2 g bumps the balls, every frame it stays
        // above; the B key does the same for testing without a device.
        float accelerationMove = Mathf.Sqrt(Input.acceleration.sqrMagnitude);
        if (accelerationMove > 2)
            BumpBalls();
        if (Input.GetKeyDown("b"))
            BumpBalls();
    }
    
    public virtual void showAnyText()
    {
        // Placed at the bottom centre, 2% up the screen and 3 units in front of the camera, and
        // parented to it so it follows the view.
        GameObject text1 = (GameObject) Instantiate(pressAnyText, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.02f, 3)), Camera.mainCamera.transform.rotation);
        text1.transform.parent = Camera.mainCamera.transform;
    }
    
    public virtual void showAnyText2()
    {
        GameObject text1 = (GameObject) Instantiate(pressAnyText, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.02f, 3)), Camera.mainCamera.transform.rotation);
        // The second copy sits at the top (98% height) and is turned 180 degrees about Z so it
        // reads the right way for the opposite player.
        GameObject text2 = (GameObject) Instantiate(pressAnyText, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.98f, 3)), Camera.mainCamera.transform.rotation);
        text1.transform.parent = Camera.mainCamera.transform;
        text2.transform.parent = Camera.mainCamera.transform;
        text2.transform.Rotate(0, 0, 180);
    }
    
    public virtual void hideAnyTexts()
    {
        AnyButtonToContinue[] touches = (AnyButtonToContinue[]) FindObjectsOfType(typeof(AnyButtonToContinue));
        if (touches.Length > 0)
        {
            foreach (AnyButtonToContinue touch in touches)
            {
                // Destroys the parent of each component, so AnyButtonToContinue must sit on a
                // child of the spawned prefab's root.
                Destroy(touch.gameObject.transform.parent.gameObject);
            }
        }
    }
    
    private void resetAI()
    {
        AILogic[] ais = (AILogic[]) FindSceneObjectsOfType(typeof(AILogic));
        foreach (AILogic ai in ais)
        {
            ai.ResetAI();
        }
    }
    
    /// <summary>
    /// Missions and quick battles prefer the value stored in TempData under "ai" and fall back to
    /// the saved option when it is null; other modes always use the saved option. The multiball,
    /// health and pickup getters below follow the same rule with their own keys.
    /// </summary>
    public virtual int getAI()
    {
        if (isMission || isQuick)
        {
            if (!RuntimeServices.EqualityOperator(TempData.getItem("ai"), null))
            {
                return RuntimeServices.UnboxInt32(TempData.getItem("ai"));
            }
            else
            {
                return PlayerWrapper.getOption(GameOptions.AGAINSTAI);
            }
        }
        else
        {
            return PlayerWrapper.getOption(GameOptions.AGAINSTAI);
        }
    }
    
    public virtual int getMultiballs()
    {
        if (isMission || isQuick)
        {
            if (!RuntimeServices.EqualityOperator(TempData.getItem("multiballs"), null))
            {
                return RuntimeServices.UnboxInt32(TempData.getItem("multiballs"));
            }
            else
            {
                return PlayerWrapper.getOption(GameOptions.MULTIBALLS);
            }
        }
        else
        {
            return PlayerWrapper.getOption(GameOptions.MULTIBALLS);
        }
    }
    
    /// <summary>
    /// Both players fall back to the same HEALTH option when no per-player value is in TempData.
    /// </summary>
    public virtual int getP1Health()
    {
        if (isMission || isQuick)
        {
            if (!RuntimeServices.EqualityOperator(TempData.getItem("p1health"), null))
            {
                return RuntimeServices.UnboxInt32(TempData.getItem("p1health"));
            }
            else
            {
                return PlayerWrapper.getOption(GameOptions.HEALTH);
            }
        }
        else
        {
            return PlayerWrapper.getOption(GameOptions.HEALTH);
        }
    }
    
    public virtual int getPickups()
    {
        if (isMission || isQuick)
        {
            if (!RuntimeServices.EqualityOperator(TempData.getItem("pickups"), null))
            {
                return RuntimeServices.UnboxInt32(TempData.getItem("pickups"));
            }
            else
            {
                return PlayerWrapper.getOption(GameOptions.PICKUPS);
            }
        }
        else
        {
            return PlayerWrapper.getOption(GameOptions.PICKUPS);
        }
    }
    
    public virtual int getP2Health()
    {
        if (isMission || isQuick)
        {
            if (!RuntimeServices.EqualityOperator(TempData.getItem("p2health"), null))
            {
                return RuntimeServices.UnboxInt32(TempData.getItem("p2health"));
            }
            else
            {
                return PlayerWrapper.getOption(GameOptions.HEALTH);
            }
        }
        else
        {
            return PlayerWrapper.getOption(GameOptions.HEALTH);
        }
    }
}
