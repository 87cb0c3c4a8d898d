/*
 * Runs the in-match display for a pinball duel or mission. It spawns one row of energy lights per
 * player, sized by health. On each OnUpdate call it turns touch, mouse and key input into the
 * shared static flippers array, and in missions it runs a countdown and a star forecast. The first
 * OnUpdate after gameOver turns true starts the ShowEnding coroutine once; that coroutine records
 * statistics, awards coins and shows the result. AddHealth, CheckEnergyLights and RefillEnergy
 * keep the lights in step by indexing the energy arrays with the Scoring health counts.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GameHud : MonoBehaviour {
  /// <summary>
  /// Set to the first HUD that gets enabled; OnEnable leaves it untouched for any later HUD.
  /// </summary>
  [NonSerialized] public static GameHud instance;
  /// <summary>
  /// Pressed state of four flippers, rebuilt by PaintFlipperButtons. Index 0 and 1 are the
  /// bottom-half left and right, and index 2 and 3 are the top half or the AI side. The array is
  /// static, so every reader sees the same values.
  /// </summary>
  [NonSerialized] public static bool[] flippers = new bool[4];
  public bool isQuick;
  public bool gameOver;
  /// <summary>
  /// Latch that lets OnUpdate start ShowEnding only once; OnEnable clears it for the next match.
  /// </summary>
  private bool matchEndStuffShown;
  /// <summary>
  /// AI flipper requests stored by UseFlipper. In solo mode PaintFlipperButtons clears each one
  /// after it has been held for more than one second.
  /// </summary>
  private bool aiLeftFlipper;
  private bool aiRightFlipper;
  /// <summary>
  /// Set by ShowEnding when a review prompt qualifies, and read later by ShowEndButtons.
  /// </summary>
  private bool checkRateMeButton;
  private float multi;
  private float coinAmount;
  private bool coinAmountShown;
  private string battleLeaderBoardID = "YOUR_LEADERBOARD_ID";
  public Transform P1_ENERGY_LOCATOR;
  public Transform P2_ENERGY_LOCATOR;
  public GameObject energyLight;
  public Transform cameraLocator;
  public Material energyBallgoldMat;
  public Material energyBallsilverMat;
  public Material energyBallbronzeMat;
  /// <summary>
  /// Seconds the matching AI flipper has been held; it drops back to zero on any frame the flipper
  /// is released.
  /// </summary>
  private float leftFlipperCounter;
  private float rightFlipperCounter;
  /// <summary>
  /// Ten slots per row. OnEnable fills slots 0 to health-1, so the health counts have to stay at
  /// ten or fewer.
  /// </summary>
  public EnergyLight[] energyBarP1 = new EnergyLight[10];
   public EnergyLight[] energyBarP2 = new EnergyLight[10];
  
  public bool showGameOverMessage;
  public bool p1won;
  public bool isRematch;
  
  /// <summary>
  /// When true, OnEnable and OnDisable skip creating and destroying the energy lights.
  /// </summary>
  public bool runningFromEditor = true;
  /// <summary>
  /// Remaining mission time in seconds, counted down by MissionUpdate. It is also passed to
  /// rankMission and, for TimeLeft ranking, compared against the star thresholds.
  /// </summary>
  public float time;
  public bool startTimer;
  
  
  public bool isTimed;
  public bool spawnCoins;
  public bool gameWonByCoins;
  /// <summary>
  /// Star thresholds that MissionUpdate compares with health or time. OnEnable also uses them to
  /// tint the mission lights.
  /// </summary>
  public int stars2;
  public int stars3;
  
  /// <summary>
  /// Folder name under themes/table that SetEnergyLights uses to load glow materials; it falls back
  /// to default when a material is missing.
  /// </summary>
  private string levelTheme = "default";
  
  private bool initTime;
  private bool timeout;
  private bool xpAdded;
  private float xpReward = 1;
  private GameObject clock;
  
  private bool missionResultSaved;
  private starbar starsToGet;
  
   private bool  initButtons;

   private int   initCounter = 0;
   
   /// <summary>
   /// The star forecast in MissionUpdate runs only while this is false.
   /// </summary>
   private bool  gameEnded = false;

   /// <summary>
   /// Set by MissionUpdate when the result text lacks "Accomplished"; it forces a zero-star
   /// forecast.
   /// </summary>
   private bool  gameLost;

   private MissionOptions   missionOptions;

   /// <summary>
   /// Loaded lazily from the mission options on the first MissionUpdate. OnDisable clears it so the
   /// next match loads it again.
   /// </summary>
   private RankingSystem    rsystem;

   /// <summary>
   /// Start time recorded on the first timed tick; the progress bar shows time/maxTime.
   /// </summary>
   private float   maxTime;

   private StateUI stateUI;
   
   private GameObject infoButton;
   /// <summary>
   /// Time at the last bar redraw; -1 means not yet recorded.
   /// </summary>
   private float lastTime = -1;
   
   /// <summary>
   /// When set, that player's mission lights are tinted bronze, silver or gold by slot; OnDisable
   /// clears them.
   /// </summary>
   public bool diffP1, diffP2;
  public bool isMission;
  private bool winnerShown;
  
  private bool cameraReturned;
  
  private float endButtonsCounter = 2;
  public bool endButtonsShown;

  /// <summary>
  /// Runs the per-match reset once at load, then hides the object until it is switched on for a
  /// match.
  /// </summary>
  public virtual void Awake(){
    OnEnable();
    gameObject.active = false;
  }
   
  /// <summary>
  /// Resets every per-match flag, spawns the energy lights, points the camera's TargetLocator at
  /// cameraLocator and caches the parent StateUI.
  /// </summary>
  public virtual void OnEnable(){
    if(!instance){
      instance = this;
    }

    aiLeftFlipper = false;
    aiRightFlipper = false;
    
    gameOver = false;
    matchEndStuffShown = false;
    endButtonsCounter = 2;
    endButtonsShown = false;
    coinAmountShown = false;
    winnerShown = false;
    missionResultSaved = false;
    
    initTime = false;
    startTimer = false;
    timeout = false;
    gameEnded = false;
    gameLost = false;
    maxTime = 0;
    
    // Distance of the next light from its locator. It grows by twice the locator's x scale per
    // light, so with a scale of 0.5 the gaps run 0, 1, 2…, and each light also drops by 0.19 times
    // its gap.
    float spawnGap = 0;
    xpAdded = false;
    if(!runningFromEditor){


      Vector3 energyBarPosP1;
      Vector3 energyBarPosP2;

      GameObject energyLightGO0 = null;
      GameObject energyLightGO1 = null;

      // AI mode 0 doubles xpReward before it is scaled by player-one health.
      if(GameState.instance.getAI() == 0){
        xpReward = 2;
      }
      
      xpReward *= UnityBuiltins.parseFloat(GameState.instance.getP1Health());
     
     
      int p1_health;
      int p2_health;
      EnergyLight tempLight;
      EnergyLight tempLight2;
       
      // Battles size both rows from one health value: TempData in quick play, the saved option
      // otherwise.
      if(!isMission){
        if(isQuick){
          p1_health = RuntimeServices.UnboxInt32(TempData.getItem("p1health"));
        }
        else
          p1_health = PlayerWrapper.getOption(GameOptions.HEALTH);
  
        for(int i = 0; i < p1_health; i++){
          // Player one's row grows toward negative z and player two's toward positive z, so the
          // two bars extend in opposite directions.
          energyBarPosP1 = new Vector3(P1_ENERGY_LOCATOR.position.x, P1_ENERGY_LOCATOR.position.y - spawnGap * 0.19f, P1_ENERGY_LOCATOR.position.z - spawnGap);
  
          energyBarPosP2 = new Vector3(P2_ENERGY_LOCATOR.position.x, P2_ENERGY_LOCATOR.position.y - spawnGap * 0.19f, P2_ENERGY_LOCATOR.position.z + spawnGap);
            
          spawnGap += P1_ENERGY_LOCATOR.localScale.x * 2;
            
          // Battle lights copy their locator's rotation; the mission lights below use identity
          // rotation instead.
          energyLightGO0 = (GameObject)Instantiate(energyLight, energyBarPosP1, P1_ENERGY_LOCATOR.transform.rotation);
          energyLightGO1 = (GameObject)Instantiate(energyLight, energyBarPosP2, P2_ENERGY_LOCATOR.transform.rotation);

          energyBarP1[i] = (EnergyLight)energyLightGO0.GetComponent(typeof(EnergyLight));
          energyBarP2[i] = (EnergyLight)energyLightGO1.GetComponent(typeof(EnergyLight));
        }
      }
      else{
          // Missions read a separate health count for each player, so each row is built in its own
          // loop.
          p1_health = RuntimeServices.UnboxInt32(TempData.getItem("p1health"));
          p2_health = RuntimeServices.UnboxInt32(TempData.getItem("p2health"));
          
        for(int i = 0; i < p1_health; i++){
          energyBarPosP1 = new Vector3(P1_ENERGY_LOCATOR.position.x, P1_ENERGY_LOCATOR.position.y - spawnGap * 0.19f, P1_ENERGY_LOCATOR.position.z - spawnGap);
            
          spawnGap += P1_ENERGY_LOCATOR.localScale.x * 2;
          
          energyLightGO0 = (GameObject)Instantiate(energyLight, energyBarPosP1, Quaternion.identity);
          
          tempLight = (EnergyLight)energyLightGO0.GetComponent(typeof(EnergyLight));
          
          
          if(diffP1){
            // Example with stars2 = 3 and stars3 = 5: slots 0–1 are bronze, slots 2–3 silver, and
            // slot 4 and above gold.
            if(i < stars2 - 1){
              tempLight.bronze = true;
            }
            else if(i < stars3 - 1){
              tempLight.silver = true;
            }
            else{
              tempLight.gold = true;
            }
          }
          
          energyBarP1[i] = tempLight;
        }
        
        
        // Reset so player two's row starts right at its own locator rather than after player one's
        // last light.
        spawnGap = 0;
        for(int i = 0; i < p2_health; i++){
          energyBarPosP2 = new Vector3(P2_ENERGY_LOCATOR.position.x, P2_ENERGY_LOCATOR.position.y - spawnGap * 0.19f, P2_ENERGY_LOCATOR.position.z + spawnGap);

          // Spacing uses player one's locator scale for both rows.
          spawnGap += P1_ENERGY_LOCATOR.localScale.x * 2;
          
          energyLightGO1 = (GameObject)Instantiate(energyLight, energyBarPosP2, Quaternion.identity);
          
          tempLight2 = (EnergyLight)energyLightGO1.GetComponent(typeof(EnergyLight));
          
          if(diffP2){
            if(i < stars2 - 1){
              tempLight2.bronze = true;
            }
            else if(i < stars3 - 1){
              tempLight2.silver = true;
            }
            else{
              tempLight2.gold = true;
            }
          }
          
          energyBarP2[i] = tempLight2;
        }
       
      }
    
    }
    ((TargetLocator)Camera.main.GetComponent(typeof(TargetLocator))).SetLocator(cameraLocator);
    cameraReturned = false;
    showGameOverMessage = false;
    
    // Looked up once. The HUD must sit under a parent that has a StateUI.
    if(stateUI == null)
      stateUI = (StateUI)transform.parent.GetComponent(typeof(StateUI));
  }
   
  /// <summary>
  /// Destroys the lights from OnEnable, looping over GameState's current health counts, then clears
  /// the ranking and tint settings for the next match.
  /// </summary>
  public virtual void OnDisable(){

    if(!runningFromEditor){
      
      for(int i = 0; i < GameState.instance.getP1Health(); i++){
        if(energyBarP1[i].gameObject){
          GameObject.Destroy(energyBarP1[i].gameObject);
        }
      }
      for(int i = 0; i < GameState.instance.getP2Health(); i++){
        if(energyBarP2[i].gameObject){
          GameObject.Destroy(energyBarP2[i].gameObject);
        }
      }

    }
    rsystem = null;

    diffP1 = false;
    diffP2 = false;
  }

  /// <summary>
  /// Releases all four shared flippers so none stays raised while the ending plays.
  /// </summary>
  public virtual void ResetFlippers(){
  flippers[0] = false;
  flippers[1] = false;
  flippers[2] = false;
  flippers[3] = false;
  }


  /// <summary>
  /// Coroutine started once from OnUpdate. It hides the play controls, updates statistics, picks
  /// result texts and colours, and awards coins. It then shows the text, a star and the coin
  /// animation, with waits that shrink while mouse button 0 is held.
  /// </summary>
  public virtual IEnumerator  ShowEnding ()
  {
      checkRateMeButton = false;
      GameState.instance.ShowBlackPlane(true);

      ResetFlippers();

      stateUI.DeactivateButton("Pause");

      GameState.instance.DestroyBalls();
      
      PickupSpawnLogic.instance.SendThemAway();
      
      bool submitScoreToLeaderboard = false;

      // In battles this result is compared with "P1" and "P2" below; missions replace it.
      string P1text = Scoring.instance.WhoWon();
      string P2text = P1text;

      Color spawnColorP1 = new Color();
      Color spawnColorP2 = new Color();
      
      PlayerWrapper.setStatistic(GameStatistics.GAMES_PLAYED, PlayerWrapper.getStatistic(GameStatistics.GAMES_PLAYED) + 1);

      // Missions hide the star, time and coin widgets. Battles add to the battle totals, and
      // non-solo battles are also flagged for leaderboard submission.
      if(isMission){
        stateUI.getButton("Stars").SetActiveRecursively(false);
        
        stateUI.DeactivateButton("TimeProgress");
        
        stateUI.DeactivateButton("CoinProgress");
      }
      else{
        PlayerWrapper.setStatistic(GameStatistics.BATTLES_PLAYED, PlayerWrapper.getStatistic(GameStatistics.BATTLES_PLAYED) + 1);
        if(GameState.instance.getAI() == GameState.SOLO){
          PlayerWrapper.setStatistic(GameStatistics.SP_BATTLES_PLAYED, PlayerWrapper.getStatistic(GameStatistics.SP_BATTLES_PLAYED) + 1);
        }
        else{
          PlayerWrapper.setStatistic(GameStatistics.MP_BATTLES_PLAYED, PlayerWrapper.getStatistic(GameStatistics.MP_BATTLES_PLAYED) + 1);
          submitScoreToLeaderboard = true;
        }
      }
      
      if(spawnCoins){
        GameState.instance.stopSpawningCoins();
        spawnCoins = false;
      }

      // Mission text is chosen in this order: jackpot, then timeout, then coin win, then the
      // ordinary outcome.
      if(isMission){

        if(Scoring.instance.jackpot){
          P1text = "Time's up";
          P2text = P1text;
          spawnColorP1 = Color.green;
          spawnColorP2 = Color.green;
        } 
        else if(timeout) {
          Scoring.instance.timeout = true;
          P1text = Scoring.instance.WhoWon();
          P2text = P1text;
        }
        else if(gameWonByCoins){
          P1text = Scoring.instance.WinByCoins();
          P2text = P1text;
        }
        else{
          P1text = Scoring.instance.WhoWon();
          P2text = P1text;
        }

        // Ranks the mission only once per enable. Success means an "Accomplished" text or a coin
        // win, and the time plus both health counts go with it.
        if(!missionResultSaved){
          missionResultSaved = true;
          
          if(P1text.Contains("Accomplished")  || gameWonByCoins){
            ((MissionState)GameObject.Find("MissionState").GetComponent(typeof(MissionState))).rankMission(true, time, Scoring.instance.P1_health, Scoring.instance.P2_health);
          }
          else{
            ((MissionState)GameObject.Find("MissionState").GetComponent(typeof(MissionState))).rankMission(false, time, Scoring.instance.P1_health, Scoring.instance.P2_health);
          }
        }
        // Colour follows the text: green when accomplished, red when failed. The jackpot case
        // keeps its green from above.
        if(P1text.Contains("Accomplished")){
          spawnColorP1 = Color.green;
          spawnColorP2 = Color.green;
        }
        else if(P1text.Contains("Failed")){
          spawnColorP1 = Color.red;
          spawnColorP2 = Color.red;
        }
      }
      else{

        // Battle texts are written from each side, so the winning half reads "You won!" and the
        // other "You lost".
        if(P1text == "P1"){
          P1text = "You won!";
          P2text = "You lost";
          spawnColorP1 = Color.green;
          spawnColorP2 = Color.red;
        }
        else if(P1text == "P2"){
          P1text = "You lost";
          P2text = "You won!";
          spawnColorP1 = Color.red;
          spawnColorP2 = Color.green;
        }
        
        bool wasSinglePlayer = false;

        if(GameState.instance.getAI() == GameState.SOLO)
          wasSinglePlayer = true;

        bool didPlayerOneWin = false;

        if(P1text.Contains("won"))
          didPlayerOneWin = true;

        // Solo wins and solo losses each submit a different single achievement. The three counter
        // achievements advance on solo wins and on every non-solo battle.
        if(wasSinglePlayer){
          // first found that player 1 won, or lost (that means player 2 won)
          if(didPlayerOneWin == true){
            StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.007");

            StateManager.instance.IncrementAchievement("com.melvifen.pinwar.014");
            StateManager.instance.IncrementAchievement("com.melvifen.pinwar.015");
            StateManager.instance.IncrementAchievement("com.melvifen.pinwar.016");
          }
          else
            StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.008");
        }
        else{
          StateManager.instance.SubmitSingleAchievement("com.melvifen.pinwar.009");

          StateManager.instance.IncrementAchievement("com.melvifen.pinwar.014");
          StateManager.instance.IncrementAchievement("com.melvifen.pinwar.015");
          StateManager.instance.IncrementAchievement("com.melvifen.pinwar.016");
        }
      }
        
      // Coins default to RewardCoins. A solo loss, or any text containing "Failed", pays one coin
      // instead and plays the failure sound. Because && binds tighter than ||, a two-player "You
      // lost" keeps the full reward.
      int coinsGiven = RewardCoins();
      if(GameState.instance.getAI() == GameState.SOLO && P1text.Contains("lost") || P1text.Contains("Failed")){
        coinsGiven = 1;
        SfxClips.instance.PlaySfx(SoundEffect.missionFailed);
      }
      else{
        SfxClips.instance.PlaySfx(SoundEffect.missionAccomplished);
      }
      
      // A solo win counts toward SP_BATTLES_WON and also triggers leaderboard submission.
      if(GameState.instance.getAI() == GameState.SOLO && P1text.Contains("won")){
        PlayerWrapper.setStatistic(GameStatistics.SP_BATTLES_WON, PlayerWrapper.getStatistic(GameStatistics.SP_BATTLES_WON) + 1);
        submitScoreToLeaderboard = true;
      }

      PlayerWrapper.setGoldCoins(PlayerWrapper.getGoldCoins()  + coinsGiven);

      if(submitScoreToLeaderboard){
        // Score is solo wins plus multiplayer battles played, sent only while the player is signed
        // in to the games service.
        long newScore = PlayerWrapper.getStatistic(GameStatistics.SP_BATTLES_WON) + PlayerWrapper.getStatistic(GameStatistics.MP_BATTLES_PLAYED);

        if(PlayGameServices.isSignedIn())
          PlayGameServices.submitScore(battleLeaderBoardID,newScore);
      }
      
      // Sampled once, so mouse button 0 held at this moment halves the waits below even if it is
      // released later: 2 s becomes 1 s.
      float mySpeedMultiplier = 1;
      if(Input.GetMouseButton(0)){
        mySpeedMultiplier = 2;
      }
      
      yield return new WaitForSeconds(2/mySpeedMultiplier);

      if(GameState.instance.getAI() == GameState.SOLO){
        GameState.instance.SpawnCoolText(P1text, spawnColorP1);
      }
      else{
        GameState.instance.SpawnCoolText(P1text, P2text, spawnColorP1, spawnColorP2);
      }
      // A mission success adds a star animation between two short pauses, both scaled by the same
      // multiplier.
      if(isMission && P1text.Contains("Accomplished")){
          yield return new WaitForSeconds(0.5f/mySpeedMultiplier);
          GameState.instance.SpawnStar();
          yield return new WaitForSeconds(1 / mySpeedMultiplier);
      }

      // A review prompt is flagged after at least three games and more than one play credit, when
      // a mission earns three stars or a solo battle is won.
      if(PlayerWrapper.getStatistic(GameStatistics.GAMES_PLAYED) >= 3 && PlayerWrapper.getPlayCredits() > 1){

        int starsToAdd;

        // The TempData value is unboxed only when it converts to true; otherwise zero stars is
        // assumed.
        if(RuntimeServices.ToBool(TempData.getItem("starstoadd"))){
          starsToAdd = RuntimeServices.UnboxInt32(TempData.getItem("starstoadd"));
        }
        else{
          starsToAdd = 0;
        }

        if(P1text.Contains("Accomplished") && starsToAdd == 3 || GameState.instance.getAI() == GameState.SOLO && P1text.Contains("won")){
          checkRateMeButton = true;
        }
      }

      // This 1.5 s pause is skipped outright, not shortened, while the button is held.
      if(!Input.GetMouseButton(0))
        yield return new WaitForSeconds(1.5f);

      // coinsGoTo is true for any "won" text, and in missions also at random half the time;
      // SpawnCoinText receives it.
      bool coinsGoTo = false;

      if(isMission && UnityEngine.Random.value < 0.5f ||P1text.Contains("won"))
        coinsGoTo = true;

      GameState.instance.SpawnCoinText(coinsGiven, coinsGoTo);
  }

  /// <summary>
  /// Shows the review prompt if ShowEnding flagged one. Missions then show a text chosen by AI mode
  /// plus the Accept button; battles get animated Restart and Quit buttons.
  /// </summary>
  public virtual void ShowEndButtons(){
    
    if(checkRateMeButton){
      EtceteraAndroid.askForReview( 1, 4, 12, "IMPORTANT!", "In order to improve and update PinWar, we need YOUR review!", false);
    }
    
    
    
    
    if(isMission){
      
      if(GameState.instance.getAI() == 0){
        GameState.instance.showAnyText2();
      }
      else{
        GameState.instance.showAnyText();
      }
      
      stateUI.ActivateButton("Accept");
      
    }else{
      stateUI.ActivateButtonWithAnim("Restart");
      stateUI.ActivateButtonWithAnim("Quit");
    }
  }

  /// <summary>
  /// Battle coin reward built from player-one starting health. It is divided down for multiball,
  /// halved with a floor of 5 for AI mode 0 or non-premade levels, and otherwise floored at 10.
  /// </summary>
  public virtual int CountBattleReward(){
    int xpToGive = 0;
    xpToGive = GameState.instance.getP1Health() * 4;

    // Example: health 5 gives 20. With three balls, 20 / 1.65 truncates to 12, and AI mode 0 then
    // halves that to 6, which is above the floor of 5.
    if(GameState.instance.getMultiballs() > 1)
      xpToGive = (int)(xpToGive / (GameState.instance.getMultiballs() * 0.55f));

    if(GameState.instance.getAI() == 0 || !LevelState.premade){
      xpToGive = (int)(xpToGive * 0.5f);
      if(xpToGive < 5){
        xpToGive = 5;
      }
    }
    else if(xpToGive < 10)
      xpToGive = 10;

    return xpToGive;

  }
  /// <summary>
  /// Missions pay the coins gathered in a jackpot, or three per star stored in TempData (2 stars
  /// give 6). Battles use CountBattleReward.
  /// </summary>
  public virtual int RewardCoins(){
    int coinsGiven = 0;

    if(isMission){
      if(Scoring.instance.jackpot){
        coinsGiven = GameState.instance.coinsGained();
      }
      else{
        int starsGotten = RuntimeServices.UnboxInt32(TempData.getItem("starstoadd"));
        coinsGiven = 3 * starsGotten;
      }
    }
    else{
      coinsGiven = CountBattleReward();
    }

    return coinsGiven;
  }

  /// <summary>
  /// Mission work for each OnUpdate: sets gameOver on timeout, a coin win or the game-over message,
  /// advances the countdown bar, and recomputes the star forecast.
  /// </summary>
  public virtual void MissionUpdate(){
      if(timeout || gameWonByCoins || showGameOverMessage){
        string temp = null;
        if(timeout)
          temp = Scoring.instance.WhoWon();
        else if(gameWonByCoins)
          temp = Scoring.instance.WinByCoins();
        else
          temp = Scoring.instance.WhoWon();
        
        // Any result text without "Accomplished" counts as lost for the forecast below.
        if(!temp.Contains("Accomplished"))
          gameLost = true;
        
        gameOver = true;
      }

      if(isTimed && !gameOver && startTimer){
        GameObject button = stateUI.getButton("TimeProgress");
        
        ProgressBarLogic progressBar = (ProgressBarLogic)button.GetComponentInChildren(typeof(ProgressBarLogic));

        // The first timed tick records the start time as the bar's full length.
        if(!(maxTime > 0))
          maxTime = time;

        if(!(lastTime > 0))
          lastTime = time;

        time -= Time.deltaTime;

        // A time that is not above zero counts as expired and pins the bar at empty.
        if(!(time > 0)){
          timeout = true;
          progressBar.UpdateBar(0);
        }
        else{
          // The bar is redrawn only after time has moved more than 0.02 s since the last redraw,
          // which limits UpdateBar calls.
          if(!(Mathf.Abs(lastTime - time) <= 0.02f)){
            progressBar.UpdateBar(time/maxTime);
            lastTime = time;
          }
        }
      }
      
      // Once found, the starbar is reused; the lookup is skipped in jackpot missions.
      if(!Scoring.instance.jackpot && (starsToGet == null)){
        GameObject tempStarTest = null;
        tempStarTest = ((StateUI)transform.parent.GetComponent(typeof(StateUI))).getButton("Stars");
        starsToGet = (starbar)tempStarTest.GetComponentInChildren(typeof(starbar));
      }

      if(RuntimeServices.EqualityOperator(rsystem, null)){
        missionOptions = GameState.instance.getOptions();
        rsystem = missionOptions.rankingSystem;
      }

      if(!Scoring.instance.jackpot && !gameEnded){

          if(!gameLost){
            // Each ranking type compares one measure with stars3 and then stars2: player-one
            // health, combined health, or time left. With stars2 = 2, stars3 = 4 and player-one
            // health 3, the forecast is two stars.
            if(rsystem.rsystem == RSystemType.HealthLeft){
              if(Scoring.instance.P1_health >= stars3)
                starsToGet.starsToGet(3);
              else if(Scoring.instance.P1_health >= stars2)
                starsToGet.starsToGet(2);
              else
                starsToGet.starsToGet(1);
            }
            else if(rsystem.rsystem == RSystemType.TotalHealthLeft){
              if(Scoring.instance.P1_health + Scoring.instance.P2_health >= stars3)
                starsToGet.starsToGet(3);
              else if(Scoring.instance.P1_health + Scoring.instance.P2_health >= stars2)
                starsToGet.starsToGet(2);
              else
                starsToGet.starsToGet(1);
            }
            else if(rsystem.rsystem == RSystemType.TimeLeft){
              if(time >= stars3)
                starsToGet.starsToGet(3);
              else if(time >= stars2)
                starsToGet.starsToGet(2);
              else
                starsToGet.starsToGet(1);
            }
          }
          else{
            // A lost mission forecasts zero stars.
            starsToGet.starsToGet(0);
          }
          starsToGet.updateStarsToGain();
        }
  }
  /// <summary>
  /// During play it polls the flippers and, in missions, the mission state. On the first call after
  /// gameOver turns true it starts ShowEnding exactly once.
  /// </summary>
  public virtual void OnUpdate(){
    if(!gameOver){
      PaintFlipperButtons();
      if(isMission)
        MissionUpdate();
    }
    else{
      if(!matchEndStuffShown){
        matchEndStuffShown = true;
        StartCoroutine(ShowEnding());
      }
    }
  }
   
  public virtual bool isRunningFromEditor(){
    return runningFromEditor;
  }

  /// <summary>
  /// Lights the slot at the current health index and then increments health, so slot n lights when
  /// health goes from n to n+1. Missions cap player two at its own maximum; battles cap both
  /// players at player one's maximum.
  /// </summary>
  public virtual void AddHealth(int player){
    if(player == 0){
        if (Scoring.instance.P1_health < GameState.instance.getP1Health()){
          energyBarP1[Scoring.instance.P1_health].StartLight(-1);
          Scoring.instance.P1_health++;
        }
    }else{
      if(isMission){
        int healthMax = GameState.instance.getP2Health();
        if(Scoring.instance.P2_health < healthMax){
          energyBarP2[Scoring.instance.P2_health].StartLight(1);
          Scoring.instance.P2_health++;
        }
      }
      else{
        if(Scoring.instance.P2_health < GameState.instance.getP1Health()){
          energyBarP2[Scoring.instance.P2_health].StartLight(1);
          Scoring.instance.P2_health++;
        }
      }
    }
  }
   
  /// <summary>
  /// Switches off the slot at the current health count, the light just above the remaining ones:
  /// health 3 dims slot 3, the fourth light. Negative health is ignored.
  /// </summary>
  public virtual void CheckEnergyLights(PlayerType from){
    if(from == PlayerType.P1){
      if(GameState.instance.getP1Health() > 0 && Scoring.instance.P1_health >= 0)
        energyBarP1[Scoring.instance.P1_health].ShutMeDown();
    }else{
      if(GameState.instance.getP2Health() > 0 && Scoring.instance.P2_health >= 0)
        energyBarP2[Scoring.instance.P2_health].ShutMeDown();
    }
  }
   
  /// <summary>
  /// Relights every slot of one player's row and sets that player's Scoring health to the full
  /// count. In battles both rows use player one's maximum.
  /// </summary>
  public virtual void RefillEnergy(int player){

    int i = 0;

    if(!isMission){

      for(i = 0; i < GameState.instance.getP1Health(); i++){
        if(player == 0){
          energyBarP1[i].StartLight(-1);
          Scoring.instance.P1_health = GameState.instance.getP1Health();
        }else{
          energyBarP2[i].StartLight(1);
          Scoring.instance.P2_health = GameState.instance.getP1Health();
        }
      }

    }
    else{
        
        for(i = 0; i < GameState.instance.getP1Health(); i++){
          if(player == 0){
            energyBarP1[i].StartLight(-1);
            Scoring.instance.P1_health = GameState.instance.getP1Health();
          }
        }
        
        int p2_health = GameState.instance.getP2Health();
        for(i = 0; i < p2_health; i++){
          if(player != 0){
            energyBarP2[i].StartLight(1);
            Scoring.instance.P2_health = GameState.instance.getP2Health();
          }
        }
      }
  }

  /// <summary>
  /// Copies the level's cross colours and themed glow materials onto every light, then switches
  /// them all on or off together.
  /// </summary>
  public virtual void SetEnergyLights(bool enabled){
    int i = 0;


    info tempInfo = null;
    // Theme name and colour info come from the spawned level object when one exists.
    if(GameObject.Find("Level(Clone)")){
      levelTheme = ((Level)GameObject.Find("Level(Clone)").GetComponent(typeof(Level))).levelTheme;
      tempInfo = (info)GameObject.Find("Level(Clone)").transform.FindChild("info(Clone)").GetComponent(typeof(info));
    }


    Material player1energyMat = null;
    Material player2energyMat = null;

    if(!levelTheme.Equals(String.Empty)){
      player1energyMat = (Material)Resources.Load("themes/table/" + levelTheme + "/P1E", typeof(Material));
      player2energyMat = (Material)Resources.Load("themes/table/" + levelTheme + "/P2E", typeof(Material));

      // A theme missing either material falls back to the default pair.
      if(player1energyMat == null || player2energyMat == null){
        levelTheme = "default";
        player1energyMat = (Material)Resources.Load("themes/table/default/P1E", typeof(Material));
        player2energyMat = (Material)Resources.Load("themes/table/default/P2E", typeof(Material));
      }
    }
    else{
      levelTheme = "default";
      player1energyMat = (Material)Resources.Load("themes/table/default/P1E", typeof(Material));
      player2energyMat = (Material)Resources.Load("themes/table/default/P2E", typeof(Material));
    }

    if(!isMission){
      for(i = 0; i < GameState.instance.getP1Health(); i++){

        energyBarP1[i].greenColor = tempInfo.P1Cross;
        energyBarP1[i].orangeColor = tempInfo.P2Cross;

        energyBarP2[i].greenColor = tempInfo.P1Cross;
        energyBarP2[i].orangeColor = tempInfo.P2Cross;
        
        energyBarP1[i].greenGlow = player1energyMat;
        energyBarP1[i].orangeGlow = player2energyMat;
        
        energyBarP2[i].greenGlow = player1energyMat;
        energyBarP2[i].orangeGlow = player2energyMat;

        if(enabled){
          energyBarP1[i].StartLight(-1);
          energyBarP2[i].StartLight(1);
        }else{
          energyBarP1[i].ShutMeDown();
          energyBarP2[i].ShutMeDown();
        }
      }
    }
    else{
    
        for(i = 0; i < GameState.instance.getP1Health(); i++){

          energyBarP1[i].greenColor = tempInfo.P1Cross;
          energyBarP1[i].orangeColor = tempInfo.P2Cross;
          
          energyBarP1[i].greenGlow = player1energyMat;
          energyBarP1[i].orangeGlow = player2energyMat;

          if(enabled)
            energyBarP1[i].StartLight(-1);
          else
            energyBarP1[i].ShutMeDown();
        }
        int p2_health = GameState.instance.getP2Health();
        for(i = 0; i < p2_health; i++){

          energyBarP2[i].orangeColor = tempInfo.P2Cross;
          energyBarP2[i].greenColor = tempInfo.P1Cross;
          
          energyBarP2[i].greenGlow = player1energyMat;
          energyBarP2[i].orangeGlow = player2energyMat;

          if(enabled)
            energyBarP2[i].StartLight(1);
          else
            energyBarP2[i].ShutMeDown();
        }
    }
  }

  /// <summary>
  /// True when any touch lies inside rect, or, with multitouch off, when the held left mouse button
  /// does. Input y counts up from the bottom, so it becomes Screen.height - y to match the rect's
  /// top-left origin.
  /// </summary>
  public virtual bool MyMultiButton(Rect rect, String text){
      if(Input.multiTouchEnabled){
        for(int i = 0; i < Input.touchCount; i++){
            Touch t = Input.touches[i];
            if(IsInsideRect(t.position.x,(Screen.height - t.position.y),rect)){
                return true;
            }
        }
      }
      else if(Input.GetMouseButton(0)){
        if(IsInsideRect(Input.mousePosition.x,(Screen.height - Input.mousePosition.y),rect)){
                return true;
            }
      }

      return false;
    }

  /// <summary>
  /// The same hit test without a label; PaintFlipperButtons calls this overload.
  /// </summary>
  public virtual bool MyMultiButton(Rect rect){
        if(Input.multiTouchEnabled){
        for(int i = 0; i < Input.touchCount; i++){
            Touch t = Input.touches[i];
            if(IsInsideRect(t.position.x,(Screen.height - t.position.y),rect)){
                return true;
            }
        }
        }
        else if(Input.GetMouseButton(0)){
            if(IsInsideRect(Input.mousePosition.x,(Screen.height - Input.mousePosition.y),rect)){
                return true;
            }
        }

        return false;
    }

  /// <summary>
  /// Rebuilds the shared flippers array from screen quadrants and keys, and plays a hold or release
  /// sound on each change. Before the game starts it also records first taps.
  /// </summary>
  private void PaintFlipperButtons(){
    // In solo mode the AI flippers are released automatically after more than one second held.
    if(GameState.instance.getAI() == GameState.SOLO){
      if(aiLeftFlipper)
        leftFlipperCounter += Time.deltaTime;
      else
        leftFlipperCounter = 0;

      if(aiRightFlipper)
        rightFlipperCounter += Time.deltaTime;
      else
        rightFlipperCounter = 0;

      if(leftFlipperCounter > 1 && aiLeftFlipper){
        aiLeftFlipper = false;
      }

      if(rightFlipperCounter > 1 && aiRightFlipper){
        aiRightFlipper = false;
      }

    }

    bool flipperTestLeft   = Input.GetKey("z");
    bool flipperTestRight  = Input.GetKey(".");
    bool flipperTestLeft2  = Input.GetKey("s");
    bool flipperTestRight2 = Input.GetKey("d");
    bool flipperTestLeft3  = Input.GetKey("k");
    bool flipperTestRight3 = Input.GetKey("l");

    // Rects use a top-left origin. The bottom-left and bottom-right halves drive flippers 0 and 1;
    // top-right drives flipper 2 and top-left flipper 3.
    float buttonheight = Screen.height * 0.5f;
    float buttonwidth  = Screen.width * 0.5f;
    Rect buttonFrameLeft  = new Rect(0,Screen.height - buttonheight,buttonwidth,buttonheight);
    Rect buttonFrameRight = new Rect(Screen.width - buttonwidth ,Screen.height - buttonheight,buttonwidth,buttonheight);
    Rect buttonFrameLeft3  = new Rect(Screen.width - buttonwidth ,0,buttonwidth,buttonheight);
    Rect buttonFrameRight3 = new Rect(0,0,buttonwidth,buttonheight);

    // Copy of the previous states, used below to detect presses and releases.
    bool [] oldFlippers = new bool [flippers.Length];

    if(flippers.Length > 0){
      for(int i = 0; i < flippers.Length; i++){
        oldFlippers[i] = flippers[i];
      }
    }

    flippers[0] = (MyMultiButton(buttonFrameLeft) || flipperTestLeft || flipperTestLeft2);
    flippers[1] = (MyMultiButton(buttonFrameRight) || flipperTestRight || flipperTestRight2);
    // Only AI mode 0 reads the top quadrants and keys for flippers 2 and 3, and there the z and .
    // keys drive both sides. Other modes take those flippers from UseFlipper.
    if(GameState.instance.getAI() == 0){
      flippers[2] = (MyMultiButton(buttonFrameLeft3) || flipperTestLeft || flipperTestLeft3);
      flippers[3] = (MyMultiButton(buttonFrameRight3) || flipperTestRight || flipperTestRight3);
    }
    else{
      flippers[2] = aiLeftFlipper;
      flippers[3] = aiRightFlipper;
    }

    if(flippers.Length > 0){
      for(int i = 0; i < flippers.Length; i++){
        if(flippers[i] && !oldFlippers[i]){
          SfxClips.instance.PlaySfx(SoundEffect.flipperHold);
        }
        else if(!flippers[i] && oldFlippers[i]){
          SfxClips.instance.PlaySfx(SoundEffect.flipperRelease);
        }
      }
    }

    // Before the game starts, the first press on each flipper hides its Tap prompt and appends a
    // number to tapOrder. Flipper 3 maps to Tap3 and flipper 2 to Tap4. In solo mode, taps 1 and 2
    // also append 3 and 4.
    bool initializing = !GameState.instance.gameHasStarted;

    if(initializing){
      if(flippers[0]){
        GameObject tap1 = stateUI.getButton("Tap1");
        if(tap1.active){
          stateUI.DeactivateButton("Tap1");
          GameState.instance.tapOrder.Add(1);
          if(GameState.instance.getAI() == GameState.SOLO){
            GameState.instance.tapOrder.Add(3);
          }
        }
      }
      if(flippers[1]){
        GameObject tap2 = stateUI.getButton("Tap2");
        if(tap2.active){
          stateUI.DeactivateButton("Tap2");
          GameState.instance.tapOrder.Add(2);
          if(GameState.instance.getAI() == GameState.SOLO){
            GameState.instance.tapOrder.Add(4);
          }
        }
      }
      if(flippers[3]){
        GameObject tap3 = stateUI.getButton("Tap3");
        if(tap3.active){
          stateUI.DeactivateButton("Tap3");
          GameState.instance.tapOrder.Add(3);
        }
      }
      if(flippers[2]){
        GameObject tap4 = stateUI.getButton("Tap4");
        if(tap4.active){
          stateUI.DeactivateButton("Tap4");
          GameState.instance.tapOrder.Add(4);
        }
      }
    }
  }
  /// <summary>
  /// Half-open test with inclusive min edges and exclusive max edges, so a point on the border
  /// between two quadrants falls in only one of them.
  /// </summary>
  private static bool IsInsideRect (float x, float y, Rect rect) {
    return !(x < rect.xMin) && x < rect.xMax && !(y < rect.yMin) && y < rect.yMax;
  }

  /// <summary>
  /// Control entry for the AI side. PaintFlipperButtons copies these values into flippers 2 and 3
  /// outside AI mode 0.
  /// </summary>
  public virtual void UseFlipper (bool leftFlipper, bool useOrNotUse)
  {
      if(leftFlipper)
        aiLeftFlipper = useOrNotUse;
      else
        aiRightFlipper = useOrNotUse;
  }

  public virtual void Main(){}
}
