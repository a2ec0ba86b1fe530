/*
 * Central run controller held as a static singleton. Awake sets Instance, and Start launches
 * InitializeGame, which waits a frame, subscribes to the coin's finish and death events,
 * initializes sibling managers and begins the first run paused. Each run goes through
 * InitializeRun: prepare UI and layout, reset or revive the coin, wait for the start menu to
 * close, unpause, activate the coin and raise RunStarting. Death leads through HandleRunFailed to
 * a revive offer or the failure screen. Reaching the finish leads through HandleRunCompleted to an
 * interstitial and the completed or rate-us screen.
 */
using System;
using System.Collections;
using CoinRush.Data;
using CoinRush.Enums;
using CoinRush.Utilities;
using HyperCasual.Extensions;
using UnityEngine;
using CoinRush.Logging;
using HyperCasual.PsdkSupport;
using HyperCasual.RateUs;

namespace CoinRush.Components
{
    public class RunManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned at the end of Awake, so scripts in the same scene can rely on it from their
        /// Start onward.
        /// </summary>
        public static RunManager Instance { get; private set; }

        public static bool Exist => Instance != null;

        /// <summary>
        /// ValidateType throws in Awake when this is Endless.
        /// </summary>
        public RunType RunType;
        /// <summary>
        /// Set before each InitializeRun; New, Retry and Revive decide how the coin, segment
        /// tracking and progress offset are reset.
        /// </summary>
        public RunStartType StartType;

        /// <summary>
        /// Counts next-level runs in a row. At zero, a run resets the coin to the common start and
        /// connects the joystick immediately. Retry, revive and skip set it back to zero.
        /// </summary>
        public int ConsecutiveRuns;
        /// <summary>
        /// Latest progress value broadcast every frame by LevelProgressDisplay.
        /// </summary>
        public float currentLevelProgress;
        /// <summary>
        /// New after start or failure, Next after StartNextLevel; InitializeRun uses it to choose
        /// which start sounds play.
        /// </summary>
        public LevelType levelType;
        private bool gamePaused;

        /// <summary>
        /// Lets HandleRateUsClosed show the level-completed menu only when the dialog did not come
        /// from a button.
        /// </summary>
        private bool rateUsShownFromButton = false;
        /// <summary>
        /// Start position of the last segment entered; it stays at zero until the first segment
        /// entry.
        /// </summary>
        private Vector3 coinStartPos;
        
        /// <summary>
        /// Loading while an interstitial is requested; the Then callback sets Shown, which releases
        /// the WaitUntil in the retry and completion coroutines.
        /// </summary>
        AdState _ad_state;
        /// <summary>
        /// The empty delegate default lets Invoke run with no subscribers; it fires at the start of
        /// a revive reset.
        /// </summary>
        public static event Action CoinRevived = delegate { };
        private string lastActiveSegment;
        /// <summary>
        /// Name of the segment SetSegmentName last processed; repeated entries of that name are
        /// ignored until a reset empties it.
        /// </summary>
        private string segmentReseter = string.Empty;
        /// <summary>
        /// Segment entered before lastActiveSegment, reported with it on failure; it is empty while
        /// the coin is on the start segment.
        /// </summary>
        private string preLastActiveSegment = string.Empty;
        private LevelInterfaceManager levelInterfaceManager;
        /// <summary>
        /// Set when the finish line is reached and cleared on any segment entry; while set, the
        /// back key, app pause and pause button do not pause.
        /// </summary>
        private bool pauseBlocked;
        /// <summary>
        /// Counts segment changes since the start segment and is zeroed by resets and
        /// SendRunFailed.
        /// </summary>
        private int segmentIndex;

        /// <summary>
        /// GameInitializing and GameInitialized bracket game setup, and the first run's
        /// RunInitializing is raised between them. Each run then raises RunInitialized,
        /// RunStarting, and RunCompleted or RunFailed followed by RunFinished.
        /// </summary>
        public event EventHandler GameInitializing;
        public event EventHandler GameInitialized;
        public event EventHandler RunInitializing;
        public event EventHandler RunInitialized;
        public event EventHandler RunStarting;
        public event EventHandler RunCompleted;
        public event EventHandler RunFailed;
        public event EventHandler RunFinished;
        public event EventHandler EnteringSegment;

        /// <summary>
        /// Shorthand for a sibling component on the singleton's object.
        /// </summary>
        public static T Get<T>() where T : Component => Instance.GetComponent<T>();

        public void Update()
        {
            CheckBackButtonPressed();
        }

        private void CheckBackButtonPressed()
        {
            // In Unity, Escape also reports the Android back button.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                HandleBackPressed();
            }
        }

        public bool IsPauseBlocked()
        {
            return pauseBlocked;
        }

        private void HandleBackPressed()
        {
            // On the start menu, back goes to the interface manager. During play it pauses unless
            // blocked. Otherwise it unpauses when the pause HUD is up without settings, then
            // passes back to the interface manager.
            if (levelInterfaceManager.StartRunMenu.activeSelf)
            {
                LevelInterfaceManager.Instance.HandleBackButton();
            }
            else if (levelInterfaceManager.LevelHud.activeSelf && !pauseBlocked)
            {
                Debug.Log("BackButtonPressed: IN GAME");
                PauseGame(true);
            }
            else
            {
                if (levelInterfaceManager.PauseHud.activeSelf && !levelInterfaceManager.SettingsMenu.activeSelf)
                {
                    PauseGame(false);
                }

                LevelInterfaceManager.Instance.HandleBackButton();

            }
        }

        private void HandleGamePauseBackButton()
        {
            gamePaused = !gamePaused;
            PauseGame(gamePaused);
        }

        /// <summary>
        /// A timeScale of 0 also stalls WaitForSeconds in this class's coroutines but not
        /// WaitForSecondsRealtime or per-frame waits. Unpausing always restores scale 1.
        /// </summary>
        public void PauseGame(bool shouldPause)
        {
            gamePaused = shouldPause;
            if (gamePaused)
            {
                Time.timeScale = 0;
                levelInterfaceManager.HandlePause();
                SingletonLoad<SoundManager>.Instance.PauseSoundEffects();
            }
            else
            {
                Time.timeScale = 1;
                levelInterfaceManager.EnablePauseButton();
                SingletonLoad<SoundManager>.Instance.UnPauseSoundEffects();
            }
        }

        /// <summary>
        /// Pauses only when the app goes to the background during play with pausing allowed;
        /// returning to the foreground doesn't unpause. The null check covers the frame before
        /// InitializeGame assigns the manager.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (levelInterfaceManager != null && (pauseStatus && levelInterfaceManager.LevelHud.activeSelf && !pauseBlocked))
            {
                PauseGame(true);
            }
        }

        public void Awake()
        {
            // Removed again in OnDestroy.
            LevelProgressDisplay.ReportCurrentProgress += UpdateCurrentLevelProgress;
            Debug.LogFormat("RunManager::Waking Up");
            ValidateType();
            PSDKWrapper.PauseGameMusicEvent += OnApplicationPause;
            ConsecutiveRuns = 0;
            Instance = this;
        }

        public void Start()
        {
            Debug.LogFormat("RunManager::Starting");
            StartCoroutine(InitializeGame());
            // InitializeGame yields a frame before any run reads this, so the first run sees New.
            levelType = LevelType.New;
        }

        /// <summary>
        /// Returns the recorded segment start, not the coin's current position.
        /// </summary>
        public Vector3 GetLastCoinPosition()
        {
            return coinStartPos;
        }

        public void InitializeNewRun()
        {
            Debug.LogFormat("RunManager::Starting New Run");
            StartType = RunStartType.New;
            // A new run always restarts the layout from segment 0.
            GetComponent<LevelLayoutManager>().SetCurrentSegmentIndex(0);
            StartCoroutine(InitializeRun());
        }

        public void InitializeRetryRun()
        {
            StartCoroutine(InitializeRetryCoroutine());
        }

        public void InitializeReviveRun()
        {
            // Time stays frozen through InitializeRun's waits until it unpauses after the start
            // menu closes. Zeroing ConsecutiveRuns makes ResetCoinRevive return the coin to the
            // common start position.
            Time.timeScale = 0;
            Debug.LogFormat("RunManager::Retrying Last Run");
            ConsecutiveRuns = 0;
            StartType = RunStartType.Revive;
            LevelInterfaceManager.Instance.ReviveRun();
            StartCoroutine(InitializeRun());
        }

        /// <summary>
        /// The run starts only after the retry interstitial's Then callback sets the state to
        /// Shown.
        /// </summary>
        IEnumerator InitializeRetryCoroutine()
        {
            _ad_state = AdState.Loading;
            Singleton<PSDKWrapper>.Instance.ShowInterstitialRetry().Then(a =>
            {
                _ad_state = AdState.Shown;
            });
            yield return new WaitUntil(() => _ad_state == AdState.Shown);
            
            Debug.LogFormat("RunManager::Retrying Last Run");
            ConsecutiveRuns = 0;
            StartType = RunStartType.Retry; 
            StartCoroutine(InitializeRun());
        }
        
        public void InitializeNextRun()
        {
            Debug.LogFormat("RunManager::Starting Next Run");
            // A nonzero count keeps the coin where it is and defers the joystick connection to the
            // four-second step in InitializeRun.
            ConsecutiveRuns++;
            StartType = RunStartType.New;
            StartCoroutine(InitializeRun());
            SingletonLoad<SoundManager>.Instance.PlaySound("NextLevel");
        }

        private IEnumerator InitializeGame()
        {
            Debug.LogFormat("RunManager::Initializing Game");
            this.Raise(GameInitializing);

            // Resuming after one frame means the other scene objects' Start methods have run
            // before the singletons below are read.
            yield return null;

            // Run Methods on First Frame
            levelInterfaceManager = LevelInterfaceManager.Instance;
            LoadPlayer();
            // These lambdas stay subscribed for the coin's lifetime; every finish or death starts
            // a fresh coroutine.
            Coin.Instance.ReachedFinishLine += (a, b) => StartCoroutine(HandleRunCompleted());
            Coin.Instance.Died += (a, b) => StartCoroutine(HandleRunFailed());
            GetComponent<GameComponents.GameCurrencyManager>().Initialize();
            levelInterfaceManager.Initialize();
            GetComponent<LevelFunnelManager>().Initialize();
            GetComponent<LevelLayoutManager>().Initialize();
            GetComponent<LevelCamaraManager>().Initialize();
            GetComponent<GameComponents.NativeCampaignManager>().Initialize();
            InitializeBackgroundElements();
            // InitializeNewRun starts InitializeRun, then PauseGame(true) freezes time; that run
            // unpauses itself once the start menu closes.
            InitializeNewRun();
            PauseGame(true);
            this.Raise(GameInitialized);
        }

        private IEnumerator InitializeRun()
        {
            Debug.LogFormat("RunManager::Initializing Run");
            this.Raise(RunInitializing);
            
            yield return null;
            
            // Run Methods on First Frame
            levelInterfaceManager.InitializeForRun();
            GetComponent<LevelFunnelManager>().InitializeForRun();
            GetComponent<LevelLayoutManager>().InitializeForRun();
            
            // Revive keeps lastActiveSegment and segmentIndex, so failure reporting continues from
            // the death point.
            if (StartType == RunStartType.Revive)
            {
                ResetCoinRevive();
            }
            else
            {
                ResetCoin();
            }
            
            this.Raise(RunInitialized);

            var start_menu = levelInterfaceManager.StartRunMenu;
            // Time may be paused here, but WaitWhile polls every frame regardless.
            yield return new WaitWhile(() => start_menu.activeSelf);
            // New runs play StartLand and start the CoinRoll loop here. Next runs play NextLevel,
            // and CoinRoll restarts later in HandleEndTunnel.
            if(levelType == LevelType.New)
            {
                SingletonLoad<SoundManager>.Instance.PlayConflictingSound("StartLand");
            }
            else if(levelType == LevelType.Next)
            {
                SingletonLoad<SoundManager>.Instance.PlayConflictingSound("NextLevel");
            }
            
            if (levelType == LevelType.New)
            {
                SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
            }

            PauseGame(false);

            // Run Methods After Run Initialization
            levelInterfaceManager.InitializeInRun();
            GetComponent<LevelLayoutManager>().InitializeInRun();

            // One more frame passes after unpausing before the coin is activated.
            yield return null;

            // Run Methods After First Frame
            Coin.Instance.Activate();
            ConnectJoystickOnNewRun();

            this.Raise(RunStarting);
            // Removed first, so HandleEnteringSegment stays subscribed once however many runs start.
            Coin.Instance.EnteringSegment -= HandleEnteringSegment;
            Coin.Instance.EnteringSegment += HandleEnteringSegment;
            SendDeltaEvent.MissionStarted(string.Empty);
            SDK.instance.IsVideo();
            // Four seconds after start the joystick is connected regardless of ConsecutiveRuns,
            // covering next-level runs that skipped ConnectJoystickOnNewRun, unless the coin died.
            yield return new WaitForSeconds(4f);
            // The wait uses scaled time, so a pause during these four seconds postpones this
            // check.
            if (Coin.Instance.alive)
                Joystick.Instance.Connect().InputListener_TouchScreen(Vector3.zero);

        }

        public void LoadPlayer()
        {
            Coin.Instance.SetNewModelAndMaterial();
        }
        
        /// <summary>
        /// Any segment entry lifts pauseBlocked, updates segment names and records the segment
        /// start used for the progress offset.
        /// </summary>
        private void HandleEnteringSegment(object sender, HyperCasual.Data.ValueArgs<Segment> args)
        {
            pauseBlocked = false;
            var lastSegment = args.Target;

            SetSegmentName(lastSegment);
            
            this.Raise(EnteringSegment);

            coinStartPos = lastSegment.StartPos.position;
        }

        /// <summary>
        /// Trace after a reset: entering A gives index 1, previous StartSegment, last A. Entering B
        /// then gives index 2, previous A, last B. Entering B again is ignored because
        /// segmentReseter already holds B.
        /// </summary>
        private void SetSegmentName(Segment lastSegment)
        {
            if (segmentReseter != lastSegment.transform.name)
            {
                segmentReseter = lastSegment.transform.name;
                if (GetLastActiveSegment() != lastSegment.transform.name)
                {
                    segmentIndex += 1;
                }
                SetPreviousLastActiveSegment(lastSegment.transform.name);
                SetLastActiveSegment(lastSegment.transform.name);
                // A segment named "Segment" puts tracking back in the start state: last
                // StartSegment, previous empty, index 0.
                if (lastSegment.transform.name == "Segment")
                {
                    lastActiveSegment = string.Empty;
                    SetPreviousLastActiveSegment("StartSegment");
                    SetLastActiveSegment("StartSegment");
                    segmentIndex = 0;
                }
                Debug.Log("++++Last Segment ::" + lastActiveSegment);
            }
        }

        public string GetLastActiveSegment()
        {
            return lastActiveSegment;
        }

        /// <summary>
        /// The argument only selects the branch: "StartSegment" empties the previous name, and
        /// anything else copies the current lastActiveSegment. It must therefore run before
        /// SetLastActiveSegment overwrites that value.
        /// </summary>
        public void SetPreviousLastActiveSegment(string name)
        {
            if (name == "StartSegment")
            {
                preLastActiveSegment = string.Empty;
            }
            else
            {
                preLastActiveSegment = lastActiveSegment;
            }
        }
        
        public void SetLastActiveSegment(string name)
        {
            lastActiveSegment = name;
        }

        public int GetSegmentIndex()
        {
            return segmentIndex;
        }

        /// <summary>
        /// Called from InitializeGame, so each child's random jitter is applied once at game start.
        /// </summary>
        private void InitializeBackgroundElements()
        {
            var randomizers = GetComponentsInChildren<RandomizeTransformData>();
            foreach (var randomizer in randomizers)
            {
                randomizer.Initialize();
            }
        }

        private void ConnectJoystickOnNewRun()
        {
            if (ConsecutiveRuns == 0)
            {
                Joystick.Instance.Connect().InputListener_TouchScreen(Vector3.zero);
            }
        }

        /// <summary>
        /// New and Retry runs reset segment tracking to the start state. Only when ConsecutiveRuns
        /// is 0 are the coin's speed and transform reset to the common start; next-level runs
        /// continue from the coin's current place.
        /// </summary>
        private void ResetCoin()
        {
            Coin.Instance.Reset();
            segmentReseter = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;
            if (ConsecutiveRuns == 0)
            {
                var startPos = GetComponent<LevelLayoutManager>().CommonSegments.CoinStartPosition;
                Coin.Instance.ResetForwardSpeed();
                Coin.Instance.ResetTransform(startPos);
            }
        }

        private void ResetCoinRevive()
        {
            // Fired before the coin reset so LevelProgressDisplay lowers its offset by 20.
            CoinRevived.Invoke();
            Coin.Instance.Reset();
            // Clearing segmentReseter makes the next entry count even if it is the same segment;
            // only the previous name is cleared.
            segmentReseter = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            if (ConsecutiveRuns == 0)
            {
                var startPos = GetComponent<LevelLayoutManager>().CommonSegments.CoinStartPosition;
                Coin.Instance.ResetForwardSpeed();
                Coin.Instance.ResetTransform(startPos);
            }
        }

        public void CoinFell()
        {
            GameStateManager.gameStateManager.EndGame();
        }

        private void ValidateType()
        {
            // Thrown from Awake before Instance is assigned, so Instance is then never set by this
            // object.
            if (RunType == RunType.Endless)
            {
                throw new NotImplementedException("endless mode is not currently supported");
            }
        }

        /// <summary>
        /// The loss flag, sound stop and segment report happen immediately. After 1.6 scaled
        /// seconds it disconnects input and raises RunFailed then RunFinished. After 0.1 real
        /// seconds it offers a revive or shows failure, and finally resets the layout.
        /// </summary>
        private IEnumerator HandleRunFailed()
        {
            GamePrefs.SetHasLostOnce(1);
            SingletonLoad<SoundManager>.Instance.StopSound("CoinRoll");
            SendDeltaEvent.LogSegmentsInfo(GetLastActiveSegment() == null ? "StartSegment" : GetLastActiveSegment(), preLastActiveSegment, segmentIndex);
            SendDeltaEvent.MissionFailed();

            levelType = LevelType.New;
            Debug.LogFormat("RunManager::Handling Run Failed");
            Debug.Log($"+coin fail segment: {GetComponent<LevelLayoutManager>().CurrentSegmentIndex}");
            yield return new WaitForSeconds(1.6f);
            Joystick.Instance.Disconnect();
            this.Raise(RunFailed);

            this.Raise(RunFinished);
            yield return new WaitForSecondsRealtime(0.1f);

            // CheckForRevive only opens UI and finishes after a frame, so the layout reset below
            // doesn't wait for the player's choice.
            yield return StartCoroutine(CheckForRevive());


            GetComponent<LevelLayoutManager>().HandleRunFailed();
            
            yield return null;
        }

        public IEnumerator CheckForRevive()
        {
            var _isTutorial = GetComponent<LevelFunnelManager>().LevelList.CurrentLevel == 0;
            // A revive is offered when the run wasn't a revive, SDK reports a video, level
            // progress is over 30 percent and the level index isn't 0. Example: z 70 of 200 gives
            // 35 and qualifies, while z 60 gives exactly 30 and does not.
            if (StartType != RunStartType.Revive && SDK.instance.hasVideo && CheckLevelCompletedPercentage() > 30 && !_isTutorial)
            {
                levelInterfaceManager.HandleRunRevive();
            }
            else
            {
                SendRunFailed();
            }

            yield return null;
            
        }

        /// <summary>
        /// Calls SDK.instance.Inters, shows the failure screen through the interface manager and
        /// zeroes segmentIndex.
        /// </summary>
        public void SendRunFailed()
        {
            SDK.instance.Inters();
            levelInterfaceManager.HandleRunFailed();
            segmentIndex = 0;
        }

        private int CheckLevelCompletedPercentage()
        {
            // Uses the coin's raw z, unlike LevelProgressDisplay's offset-adjusted value. It
            // clamps to 0..1 then truncates: z 73 over size 200 gives 0.365 and returns 36.
            var pos = Coin.Instance.transform.position.z;
            var levelSize = GetComponent<LevelLayoutManager>().LevelSize;
            
            float value = pos / levelSize;
            value = value < 0f ? 0f : (value > 1f ? 1f : value);

            return (int)(value*100);
        }

        private IEnumerator HandleRunCompleted()
        {
            // Set first so nothing can pause during the finish sequence; the next segment entry
            // clears it.
            pauseBlocked = true;
            SendDeltaEvent.MissionCompleted();
            Debug.LogFormat("RunManager::Handling Run Completed");
            this.Raise(RunCompleted);
            this.Raise(RunFinished);

            yield return GetComponent<LevelFinishManager>().HandleCoin();
            GetComponent<LevelFunnelManager>().HandleRunCompleted();
            Coin.Instance.ToggleTrailRenderer(false);
            
            _ad_state = AdState.Loading;
            Singleton<PSDKWrapper>.Instance.ShowInterstitialPostLevel().Then(a =>
            {
                _ad_state = AdState.Shown;
            });
            // The rate-us or completed menu waits for the post-level interstitial's Then callback.
            yield return new WaitUntil(() => _ad_state == AdState.Shown);
            
            RateUsService.ShouldShowRateusPopup = RateUsService.Instance.WillShowRateUsPopup();
            if (RateUsService.ShouldShowRateusPopup)
            {
                RateUsHud.FromLocation = "levelCompleted";
                // On iPhone the completed menu is shown along with the rate-us request; elsewhere
                // this method only makes the request.
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    levelInterfaceManager.ShowLevelCompletedMenu();
                    RateUsService.Instance.RequestRateUs();
                }
                else 
                {
                    RateUsService.Instance.RequestRateUs();
                }
            }
            else
            {
                levelInterfaceManager.ShowLevelCompletedMenu();
            }

            yield return null;
        }

        public void ShowRateUs(bool fromButton = false)
        {
            // HandleRateUsClosed reads this origin.
            rateUsShownFromButton = fromButton;
            levelInterfaceManager.HandleRateUs();
        }

        public void HandleRateUsClosed()
        {
            if (!rateUsShownFromButton)
            {
                LevelInterfaceManager.Instance.ShowLevelCompletedMenu();
            }

        }


        public void StartNextLevel()
        {
            // Next makes InitializeRun skip the StartLand and CoinRoll sounds; the rolling loop
            // restarts when the coin enters the end tunnel. Loading runs in PerformLoad while the
            // camera follows into the tunnel.
            levelType = LevelType.Next;
            GamePrefs.SetHasLostOnce(0);
            StartCoroutine(PerformLoad());
            var endSegment = GetComponent<LevelLayoutManager>().EndSegment;
            LevelCamaraManager.Instance.StartEnterTunnelCam(endSegment);
            endSegment.EndTunnel.Entered += HandleEndTunnel;
        }

        private void HandleEndTunnel(object sender, EventArgs args)
        {
            SingletonLoad<SoundManager>.Instance.PlayLoopSound("CoinRoll");
        }

        private IEnumerator PerformLoad()
        {
            // Waits for the end segment to be moved, then 1.6 scaled seconds, before starting the
            // next run.
            yield return GetComponent<LevelFinishManager>().ResetEndSegmentLocation();
            yield return new WaitForSeconds(1.6f);
            InitializeNextRun();
        }

        public void RetryFromPause()
        {
            // Stops every coroutine on this component, including any run, failure or load
            // sequence, so none of their later steps run after this reset. Time stays paused until
            // the retry's InitializeRun unpauses.
            StopAllCoroutines();
            Coin.Instance.SetCoinAlive(false);
            Coin.Instance.CancelInvoke();
            Coin.Instance.Reset();
            segmentReseter = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;
            CameraController.Instance.EndShakeCamera();
            GetComponent<LevelLayoutManager>().HandleRunFailed();
            InitializeRetryRun();
        }

        public void ResetForSkipLevel()
        {
            // Same teardown as RetryFromPause, but it zeroes ConsecutiveRuns and starts a New run
            // without waiting for an interstitial.
            StopAllCoroutines();
            Coin.Instance.SetCoinAlive(false);
            Coin.Instance.CancelInvoke();
            Coin.Instance.Reset();
            segmentReseter = string.Empty;
            lastActiveSegment = string.Empty;
            SetPreviousLastActiveSegment("StartSegment");
            SetLastActiveSegment("StartSegment");
            segmentIndex = 0;
            CameraController.Instance.EndShakeCamera();
            GetComponent<LevelLayoutManager>().HandleRunFailed();
            ConsecutiveRuns = 0;
            InitializeNewRun();
        }

        private void OnDestroy()
        {
            LevelProgressDisplay.ReportCurrentProgress -= UpdateCurrentLevelProgress;
        }

        private void UpdateCurrentLevelProgress(float current_progress)
        {
            currentLevelProgress = current_progress;
        }

        public LevelEndSegment GetEndSegment()
        {
            return GetComponent<LevelLayoutManager>().EndSegment;
        }

        public void SkipLevel()
        {
            GamePrefs.SetHasLostOnce(0);
            // The saved level is advanced and copied into the funnel's LevelList before the reset,
            // so InitializeRun sees the new index.
            GamePrefs.SetCurrentLevel(GamePrefs.GetCurrentLevel() + 1);
            var campaignManager = Instance.GetComponent<LevelFunnelManager>();
            campaignManager.LevelList.CurrentLevel = GamePrefs.GetCurrentLevel();
            if (levelInterfaceManager.LevelFailedMenu.activeSelf)
            {
                levelInterfaceManager.PopScreen();
            }
            ResetForSkipLevel();

        }
    }
}
