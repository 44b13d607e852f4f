/*
 * Runs one match-three level as a per-frame state machine: Start builds an array of update
 * handlers indexed by State, and Update calls the handler for the current state unless the game is
 * paused. Board work is delegated to a mode-specific BoardBehaviours component that Awake adds.
 * The board's status queries (candies settled, matches pending, goal/reward panels finished) drive
 * the switchTo* calls. Turns, score, earned exp and reward count are kept here. At the end the
 * level hands off through end-progress, reward and end states, which save player data, post
 * analytics and load a simulation scene. Coin and diamond HUD counters, the scripted first-time
 * and cat-paw tutorials, offer popups and the back-key handling also live here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Scene-level singleton that other components reach through Instance to report score, exp, rewards
/// and turn changes, and to request state switches.
/// </summary>
public class GameInstanceBehaviour : MonoSingleton<GameInstanceBehaviour>
{
    [Header("Camera")]
    public Camera GamePlayCamera;
    public Camera ShopCamera;
    public BreakPiece BreakPieceCatAngle;
    public BreakPiece BreakPieceCatPaw;
    public BreakPiece BreakPieceCatGallob;
    public ShopManager ShopController;
    /// <summary>
    /// Current phase of the level; its integer value is the index into actions, so changing it from
    /// outside changes which handler runs on the next frame.
    /// </summary>
    public State state;
    public ScoreBarBehaviour scoreBar;
    public SkeletonAnimation countEffect;
    public Text txtturn;
    public Text txtscore;
    public Text txtscoreLabel;
    public BlackEffect black;
    public GameObject boardObject;

    public List<Sprite> bakingSpriteList;
    public List<Material> materialList;
    public List<Material> giftMaterialList;
    public List<Material> sphereMaterialList;
    public Transform gift1Transform;
    public Transform gift2Transform;
    public Transform gift3Transform;
    public Transform fishTransform;
    public Transform diamondTransform;
    public GameObject resourceHUD;
    public Text txtDiamond;
    public Text txtCoin;
    public Transform PowerUpBreak;
    public Canvas menuCanvas;
    public EndProgressBehaviour EndProgress;
    public LoadingInGame loadingIngame;
    /// <summary>
    /// Filled in during play (moves left, win/lose flags, ratio) and sent as one end-of-game
    /// analytics event in updateEndState.
    /// </summary>
    [HideInInspector] public InGameAnalyticsProp inGameAnalyticsData;

    private InGameMenuBehaviour inGameMenu;
    private BoardBehaviours boardInstance;
    /// <summary>
    /// Non-null while the out-of-moves popup wait is running, so checkEndGameAndShuffle starts at
    /// most one such wait; the MORETURN handler clears it again.
    /// </summary>
    private Coroutine showMoreTurnCoroutine;
    /// <summary>
    /// Counts down each frame in READY and RELOAD; it starts at 0, so READY loads the board on the
    /// first frame, while RELOAD waits until it passes -1.
    /// </summary>
    private float timereadygame;
    /// <summary>
    /// Seconds that END waits before saving and leaving the scene; set to 2 in Start.
    /// </summary>
    private float timerestartgame;
    /// <summary>
    /// Shared countdown: 0.5 s delay in BEFORESTART, then the idle time before a hint in START;
    /// resetTimeCountHint refills it.
    /// </summary>
    private float timecount;
    /// <summary>
    /// Moves left; decremented by makeAMove, raised by addTurn and by a bought more-turn pack, and
    /// read when deciding between more-turn popup, remaining-turn bonus and end of game.
    /// </summary>
    private int gameTurn;
    private int score;
    private int reward;
    /// <summary>
    /// Exp gathered during the level through addExpEarn/setExpEarn and applied to the player's
    /// level in checkUserLevelEarn.
    /// </summary>
    private int expEarn;
    private bool isPauseGame;
    private int currentMode;
    /// <summary>
    /// One handler per State, indexed by the enum's integer value; states without a handler hold
    /// null and do nothing each frame.
    /// </summary>
    private Action[] actions;

    // caching tmp, it is saved when scene is reload to add new reward
    private int oldUserCoin = PlayerData.Current.coin;
    private int oldUserDiamond = PlayerData.Current.diamond;

    [Header("Texture load")] [SerializeField]
    private List<Texture> listTexture;

    /// <summary>
    /// Values are the default 0..20 in declaration order, and InitAction sizes actions by the
    /// number of values, so any explicit non-contiguous value would index outside the array.
    /// </summary>
    public enum State
    {
        READY,
        INTRO,
        GOAL,
        BEFORESTART,
        START,
        RUN,
        CROSS,
        COMBO,
        SWAP,
        SWAPBACK,
        MORETURN,
        SHUFFLE,
        MEOW,
        REMAINSPECIAL,
        REMAINTURN,
        ENDPROGRESS,
        REWARD,
        END,
        DISCONNECT,
        RELOAD,
        WAITOFFER,
    }

    /// <summary>
    /// Target value of the coin counter; the animated counter runs from oldUserCoin up or down to
    /// this.
    /// </summary>
    private int userCoin;
    private int userDiamond;

    /// <summary>
    /// Public flag that the tutorial coroutines poll; outside code (and checkEndGameAndShuffle
    /// during the first-time tutorial) sets it true to move the tutorial to its next step.
    /// </summary>
    public bool isFinishTutorialMatchThree;
    /// <summary>
    /// When set, the swipe tutorial shows its panel and hand again after a tap hid them, then
    /// clears the flag.
    /// </summary>
    public bool isResetTutorialMatchThree;
    /// <summary>
    /// Which tutorial is running: 1 for the swipe tutorial, 2 for the cat-paw power-up tutorial.
    /// </summary>
    public int MatchThreeTutorialPhaseNumber;
    /// <summary>
    /// Board column (x) and row (y) of the first candy the tutorial points at; the second field
    /// holds the partner candy for swipes.
    /// </summary>
    public Vector2 TutorialCandy1;
    public Vector2 TutorialCandy2;
    private GameObject tutorialObj;

    /// <summary>
    /// Clears the singleton reference and the cached in-match offer flag so the next level starts
    /// without a pending offer, then unloads each listed texture.
    /// </summary>
    protected override void OnDestroy()
    {
        _instance = null;  
        GameConsts.IsOfferInMatch3Cached = false;
        for (int i = 0; i < listTexture.Count; i++)
        {
            Resources.UnloadAsset(listTexture[i]);
        }
    }

    /// <summary>
    /// Pushes the player's current stock of the three power-ups into their on-screen pieces, e.g.
    /// after a purchase.
    /// </summary>
    public void UpdateQuality()
    {
        BreakPieceCatAngle.UpdateQuantity(PlayerData.Current.powerupdestroy);
        BreakPieceCatPaw.UpdateQuantity(PlayerData.Current.powerupbreak);
        BreakPieceCatGallob.UpdateQuantity(PlayerData.Current.powerupclear);
    }

    /// <summary>
    /// Turns off the gameplay camera and turns on the shop camera; this method does not switch them
    /// back. ShopController.OpenShop takes the open callback before the close callback.
    /// </summary>
    public void OpenShop(OpenShopTo shopMovingTo = OpenShopTo.None, Action OnCompletedCloseShop = null, Action OnCompletedOpenShop = null)
    {
        GamePlayCamera.enabled = false;
        ShopCamera.enabled = true;
        ShopController.OpenShop(shopMovingTo, OnCompletedOpenShop, OnCompletedCloseShop);
    }
    
    /// <summary>
    /// Maps each State value to its handler by integer index. COMBO, DISCONNECT and WAITOFFER get
    /// no case, so their slots stay null and Update idles in those states until some call changes
    /// state.
    /// </summary>
    private void InitAction()
    {
        Array stateArray = Enum.GetValues(typeof(State));
        actions = new Action[stateArray.Length];
        foreach (var state in stateArray)
        {
            switch ((State) state)
            {
                case GameInstanceBehaviour.State.READY:
                {
                    actions[(int) state] = updateReadyState;
                    break;
                }
                case GameInstanceBehaviour.State.INTRO:
                {
                    actions[(int) state] = updateIntroState;
                    break;
                }
                case GameInstanceBehaviour.State.GOAL:
                {
                    actions[(int) state] = updateGoalState;
                    break;
                }
                case GameInstanceBehaviour.State.START:
                {
                    actions[(int) state] = updateStartState;
                    break;
                }
                case GameInstanceBehaviour.State.BEFORESTART:
                {
                    actions[(int) state] = updateBeforeStartState;
                    break;
                }
                case GameInstanceBehaviour.State.RUN:
                {
                    actions[(int) state] = updateRunState;
                    break;
                }
                case GameInstanceBehaviour.State.CROSS:
                {
                    actions[(int) state] = updateCrossState;
                    break;
                }
                case GameInstanceBehaviour.State.SWAP:
                {
                    actions[(int) state] = updateSwapState;
                    break;
                }
                case GameInstanceBehaviour.State.SWAPBACK:
                {
                    actions[(int) state] = updateSwapBackState;
                    break;
                }
                case GameInstanceBehaviour.State.MORETURN:
                {
                    actions[(int) state] = updateMoreTurnState;
                    break;
                }
                case GameInstanceBehaviour.State.SHUFFLE:
                {
                    actions[(int) state] = updateShuffleState;
                    break;
                }
                case GameInstanceBehaviour.State.MEOW:
                {
                    actions[(int) state] = updateMeoWState;
                    break;
                }
                case GameInstanceBehaviour.State.REMAINSPECIAL:
                {
                    actions[(int) state] = updateRemainSpecialState;
                    break;
                }
                case GameInstanceBehaviour.State.REMAINTURN:
                {
                    actions[(int) state] = updateRemainTurnState;
                    break;
                }
                case GameInstanceBehaviour.State.ENDPROGRESS:
                {
                    actions[(int) state] = updateEndProgressState;
                    break;
                }
                case GameInstanceBehaviour.State.REWARD:
                {
                    actions[(int) state] = updateRewardState;
                    break;
                }
                case GameInstanceBehaviour.State.END:
                {
                    actions[(int) state] = updateEndState;
                    break;
                }
                case GameInstanceBehaviour.State.RELOAD:
                {
                    actions[(int) state] = updateReloadState;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks the board component from the current mode: 0 plain, 1 gift, 2 locket, 3 baking. The
    /// mode must be one of these four, because setUp is called on the result right after. The
    /// end-progress panel is scaled by the global scale and moved to the origin.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        currentMode = GameModel.Instance.currentMode;
        switch (currentMode)
        {
            case 1:
                boardInstance = boardObject.AddComponent<BoardGiftBehaviour>();
                break;
            case 2:
                boardInstance = boardObject.AddComponent<BoardLocketBehaviour>();
                break;
            case 3:
                boardInstance = boardObject.AddComponent<BoardBakingBehaviour>();
                break;
            case 0:
                boardInstance = boardObject.AddComponent<BoardBehaviours>();
                break;
        }

        boardInstance.setUp();
        EndProgress.transform.localScale = EndProgress.transform.localScale * GameModel.Instance.GlobalScale;
        EndProgress.transform.position = Vector3.zero;

        // Stored in PlayerPrefs and saved at once, so the played flag survives even if the level
        // is quit early.
        PlayerPrefs.SetInt("HAS_PLAYED", 1);
        PlayerPrefs.Save();
        GameModel.Instance.IsPlayedMatch3 = true;
    }

    /// <summary>
    /// Resets the level counters from GameModel (turns come from GAME_TURN) and sets the HUD
    /// without count animations. Touch on power-ups and on the board stays disabled until START.
    /// InitAction must run before the state is set, because Update indexes actions with it.
    /// </summary>
    private void Start()
    {
        SoundController.Instance.playBackgroundMusicDelayLoop(3);
        SoundController.Instance.stopEnviromentSound();

        gameTurn = GameModel.Instance.GAME_TURN;
        score = 0;
        reward = 0;
        expEarn = 0;
        UpdateCoinAndDiamond(false);

        timereadygame = 0f;
        timerestartgame = 2f;
        txtturn.text = gameTurn.ToString();
        txtscore.text = "0";
        scoreBar.InitScoreBar(GameModel.Instance.ExpList);
        inGameMenu = menuCanvas.transform.GetChild(0).GetComponent<InGameMenuBehaviour>();
        boardInstance.setUpReward();
        PowerUpManager.Instance.Init();
        PowerUpManager.Instance.disableTouchPowerUp();
        boardInstance.disableBoardTouch();
        InitAction();
        LoadLanguage();
        // A cached offer for the match-three decision point pauses the flow in WAITOFFER, which
        // has no handler, while the offer dialog is shown; otherwise the level starts in READY.
        if (GameConsts.IsOfferInMatch3Cached && GameConsts.CachedOffer.DecisionPoint == "OfferMatch3DecisionPoint")
        {
            state = State.WAITOFFER;
            ShowOffer();
        }
        else
        {
            state = State.READY;
        }
    }
    /// <summary>
    /// Reloads the game scene through the loading screen; the out-of-moves alert in the first-time
    /// tutorial uses it for both of its buttons.
    /// </summary>
    private void Reload()
    {
        NewLoadingScreenBehaviour.Instance.LoadScene("State_Game", 50);
    }
    private IEnumerator _Reload(AsyncOperation async)
    {
        while (async.progress < 1f)
        {
            yield return null;
        }
    }

    /// <summary>
    /// While isPauseGame is set, no state handler runs; coroutines started by this class keep
    /// running.
    /// </summary>
    private void Update()
    {
        if (!isPauseGame)
        {
            actions[(int) state]?.Invoke();
        }
    }

    /// <summary>
    /// Once the ready timer drops below zero, loads the board, shows the reward text and moves to
    /// INTRO.
    /// </summary>
    private void updateReadyState()
    {
        timereadygame -= Time.deltaTime;
        if (timereadygame < 0)
        {
            boardInstance.loadBoard();
            boardInstance.updateRewardText();
            state = State.INTRO;
        }
    }
    /// <summary>
    /// Waits for all candies to settle and for the in-game loading overlay to be inactive before
    /// showing the goal board.
    /// </summary>
    private void updateIntroState()
    {
        if (boardInstance.IsAllCandyInNormalState() && loadingIngame.gameObject.activeSelf == false)
        {
            showGoal();
        }
    }
    /// <summary>
    /// After the goal panel ends, the first-time tutorial disables input and starts the scripted
    /// swipe tutorial. Otherwise the menu is shown and the board is scanned for matches before RUN,
    /// so any matches already on the board resolve first.
    /// </summary>
    private void updateGoalState()
    {
        if (boardInstance.IsFinishShowGoal())
        {
            if (BoardBehaviours.Instance.isInFirstTimeTutorial)
            {
                this.switchToDisconnectState();
                ShowTutorialMatchThree();
            }
            else
            {
                menuCanvas.gameObject.SetActive(true);
                boardInstance.CountAllBoardHaveMatchThree();
                switchToRunState();
            }
        }
    }
    /// <summary>
    /// Short delay before START; any board movement or empty top cell sends play back to RUN
    /// instead. When 0.5 s has passed, START enables input.
    /// </summary>
    private void updateBeforeStartState()
    {
        if (!boardInstance.IsAllCandyInNormalState() || boardInstance.IsBoardNullAtTop())
        {
            switchToRunState();
        }

        timecount -= Time.smoothDeltaTime;

        if (timecount < 0f)
        {
            switchToStartState();
        }
    }
    /// <summary>
    /// Idle phase that waits for player input. Board movement or a gap at the top sends play to
    /// RUN. A hint appears after TIME_SHOW_HINT seconds of idle time, and the countdown pauses
    /// while a hint is showing.
    /// </summary>
    private void updateStartState()
    {
        if (!boardInstance.IsAllCandyInNormalState() || boardInstance.IsBoardNullAtTop())
        {
            switchToRunState();
        }

        if (!boardInstance.isShowingHint)
        {
            timecount -= Time.smoothDeltaTime;

            if (timecount < 0f)
            {
                boardInstance.showHint();
            }
        }
    }
    /// <summary>
    /// Resolves the board step by step. Pending matches are applied first, and the handler returns
    /// so their clears settle over later frames. Then unify candies are checked, the top row is
    /// refilled, and the handler waits until every candy is settled. Cross holes go to CROSS. When
    /// the board is still, the chain grows and the board is scanned again; only a fully stable
    /// board reaches checkEndGameAndShuffle.
    /// </summary>
    private void updateRunState()
    {
        if (boardInstance.getMatchThreeDicCount() > 0)
        {
            boardInstance.applyMatchThreeCandyDic();
            boardInstance.swapCheckEndRow();
            return;
        }

        if (boardInstance.HaveUnifyCandyInList())
        {
            boardInstance.checkUnifyStatus();
        }

        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }

        if (!boardInstance.IsAllCandyInNormalState())
        {
            return;
        }

        if (boardInstance.IsBoardHaveCrossCandyToFill())
        {
            switchToCrossState();
            return;
        }

        boardInstance.addChainCount();
        boardInstance.CountAllBoardHaveMatchThree();
        if (boardInstance.getMatchThreeDicCount() <= 0)
        {
            checkEndGameAndShuffle();
        }
    }
    /// <summary>
    /// Fills cross holes each frame and refills the top, waiting until no hole is left and every
    /// candy is settled. A rescan then either resumes RUN for new matches or goes to the
    /// end/shuffle check.
    /// </summary>
    private void updateCrossState()
    {
        boardInstance.fillCrossHole();
        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
            return;
        }

        if (boardInstance.IsBoardHaveCrossCandyToFill())
        {
            return;
        }

        if (!boardInstance.IsAllCandyInNormalState())
        {
            return;
        }

        boardInstance.addChainCount();
        boardInstance.CountAllBoardHaveMatchThree();
        if (boardInstance.getMatchThreeDicCount() <= 0)
        {
            checkEndGameAndShuffle();
        }
        else
        {
            switchToRunState();
        }
    }
    /// <summary>
    /// Runs once both swapped candies stop. A special combo spends a move and triggers the fusion
    /// effect without switching state here. Otherwise only the swapped candies are checked: a match
    /// spends a move and resolves in RUN, and no match swaps them back without costing a move.
    /// </summary>
    private void updateSwapState()
    {
        if (boardInstance.IsAllCandyFinishSwaping())
        {
            if (boardInstance.IsComboSpecial())
            {
                makeAMove();
                boardInstance.createFusionEffect();
            }
            else
            {
                boardInstance.CountSwapCandyHaveMatchThree();
                if (boardInstance.getMatchThreeDicCount() > 0)
                {
                    makeAMove();
                    switchToRunState();
                }
                else
                {
                    boardInstance.swapBack();
                    switchToSwapBackState();
                }
            }
        }
    }
    /// <summary>
    /// After the swap-back finishes, releases the held candies and returns to the end/shuffle
    /// check, or to START if matches are still counted.
    /// </summary>
    private void updateSwapBackState()
    {
        if (boardInstance.IsAllCandyFinishSwaping())
        {
            boardInstance.startRelease();
            if (boardInstance.getMatchThreeDicCount() <= 0)
            {
                checkEndGameAndShuffle();
            }
            else
            {
                switchToStartState();
            }
        }
    }
    /// <summary>
    /// Resolves the more-turns panel. A successful purchase adds 5 moves and either resumes play
    /// (if a hint move exists) or shuffles. A declined or failed purchase counts a loss only when
    /// no reward was earned, then ends the game.
    /// </summary>
    private void updateMoreTurnState()
    {
        if (boardInstance.IsFinishShowMoreTurn())
        {
            if (boardInstance.IsPurchaseMoreTurnSuccess())
            {
                gameTurn = gameTurn + 5;
                updateTurn();
                boardInstance.CountAllBoardHintCandy();
                if (boardInstance.getListHintCount() > 0)
                {
                    switchToDelayStartState();
                }
                else
                {
                    shuffle();
                }

                showMoreTurnCoroutine = null;

            }
            else
            {
                if (getReward() == 0)
                    PlayerData.Current.TotalLoss++;
                showMoreTurnCoroutine = null;
                EndGame();
            }
        }
    }
    private void updateShuffleState()
    {
        if (boardInstance.IsFinishShuffle())
        {
            switchToRunState();
        }
    }
    /// <summary>
    /// Copies the remaining moves into the analytics data each frame until the bonus board
    /// animation finishes, then checks for leftover special candies.
    /// </summary>
    private void updateMeoWState()
    {
        inGameAnalyticsData.MoveLeft = gameTurn;
        if (boardInstance.IsFinishShowMeoWBoard())
        {
            checkRemainSpecial();
        }
    }
    /// <summary>
    /// Keeps refilling the top row while leftover specials explode; when the board reports they are
    /// done, RUN handles the resulting matches.
    /// </summary>
    private void updateRemainSpecialState()
    {
        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }
        if (boardInstance.IsFinishRemainSpecial())
        {
            switchToRunState();
        }
    }
    /// <summary>
    /// Same refill loop as the remaining-special phase, for the moves that are turned into bonus
    /// effects.
    /// </summary>
    private void updateRemainTurnState()
    {
        if (boardInstance.IsBoardNullAtTop())
        {
            boardInstance.genBoardAtTop();
        }
        if (boardInstance.IsFinishRemainTurn())
        {
            switchToRunState();
        }
    }
    /// <summary>
    /// After the exp progress animation, goes on to the reward panel or to END.
    /// </summary>
    private void updateEndProgressState()
    {
        if (boardInstance.IsFinishEndProgress())
        {
            checkReward();
        }
    }
    private void updateRewardState()
    {
        if (boardInstance.IsFinishShowReward())
        {
            switchToEndState();
        }
    }
    /// <summary>
    /// After the delay the level is closed out: tutorial phase, end-of-game analytics, save and
    /// achievements. Then the simulation scene matching the player's garden type is loaded.
    /// </summary>
    private void updateEndState()
    {
        // After timerestartgame runs out, the level is closed out exactly once because state moves
        // to DISCONNECT, which has no handler. Players still in the first-time simulation tutorial
        // advance its phase number.
        timerestartgame -= Time.deltaTime;
        if (timerestartgame <= 0)
        {
            switchToDisconnectState();
            if (PlayerData.Current.HaveShowFirstTimesSimulationTutorial == false)
            {
                GameModel.Instance.FirstTimesTutorialPhaseNumber++;
            }
            AnalyticManager.Instance.SetMathThreeGameEndEvent(inGameAnalyticsData);
            PlayerData.Save();
            AchievementController.Instance.CheckAchievemtInGame();

            SoundController.Instance.pauseBackgroundMusic();
            // Both branches pick the simulation scene by garden type 0, 1 or 2; another garden id
            // loads no scene.
            if (currentMode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID && boardInstance.isHaveReward())
            {
                switch (PlayerData.Current.GardenTypeId)
                {
                    case 0:
                        NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation", 65);
                        break;
                    case 1:
                        NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_Sky", 65);
                        break;
                    case 2:
                        NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_WonderLand", 65);
                        break;
                }
            }
            else
            {
                switch (PlayerData.Current.GardenTypeId)
                {
                    case 0:
                        NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation", 65);
                        break;
                    case 1:
                        NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_Sky", 65);
                        break;
                    case 2:
                        NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_WonderLand", 65);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Like READY but waits until the timer passes -1 (about one second from 0) and reloads the
    /// board with the flag set to true.
    /// </summary>
    private void updateReloadState()
    {
        timereadygame -= Time.deltaTime;
        if (timereadygame < -1f)
        {
            boardInstance.loadBoard(true);
            boardInstance.updateRewardText();
            state = State.INTRO;
        }
    }

    private bool IsOutOfTurn()
    {
        if (gameTurn <= 0)
        {
            return true;
        }

        return false;
    }

    private void showGoal()
    {
        boardInstance.showGoalBoard();
        switchToGoalState();
    }

    /// <summary>
    /// Waits for the board to settle plus one second before reacting to running out of moves. A
    /// cached out-of-move offer is shown instead of the normal popup; the cache is cleared so it is
    /// shown only once, and MORETURN waits for the result.
    /// </summary>
    public IEnumerator WaitToShowMoreTurnPopup()
    {
        yield return new WaitUntil(() =>
        {
            return boardInstance.IsAllCandyInNormalState();
        });
        yield return new WaitForSeconds(1.0f);
        if (GameConsts.IsOfferInMatch3Cached && GameConsts.CachedOffer.DecisionPoint == "OfferOutOfMoveDesicionPoint")
        {
            ShowOffer(true);
            GameConsts.IsOfferInMatch3Cached = false;
            switchToMoreTurnState();
        }
        else
        {
            showMoreTurnPopUp();
        }
    }

    /// <summary>
    /// Does nothing if the board already reports the end of the game. During the first-time
    /// simulation tutorial an alert explains the out-of-moves case and both its buttons reload the
    /// level. Otherwise the darkened more-turn board is shown, and in both cases play moves to
    /// MORETURN.
    /// </summary>
    public void showMoreTurnPopUp()
    {
        if (!boardInstance.isEndGame())
        {
            if (PlayerData.Current.HaveShowFirstTimesSimulationTutorial == false)
            {
                AnalyticManager.Instance.SetTutorialEvent(String.Empty);
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE,
                    Singleton<GameText>.Instance.TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS, 
                    () =>
                    {
                        Reload();
                    }, 
                    () =>
                    {
                        Reload();
                    }, 
                    Singleton<GameText>.Instance.TEXT_DIALOG_OKIE,
                    -9999,
                    "overlay");
            }
            else
            {
                black.turnOn();
                boardInstance.showMoreTurnBoard();
            }

            switchToMoreTurnState();
        }
    }

    /// <summary>
    /// State is set to SHUFFLE before the board starts shuffling, so the SHUFFLE handler waits for
    /// that shuffle to finish.
    /// </summary>
    private void shuffle()
    {
        switchToShuffleState();
        boardInstance.shuffle();
    }
    /// <summary>
    /// The bonus board is shown only once per level; on later calls it goes straight to the
    /// leftover-special check.
    /// </summary>
    private void showMeoWBoard()
    {
        if (!boardInstance.HaveShowMeoWBoard())
        {
            boardInstance.showMeoWBoard();
            switchToMeoWState();
        }
        else
        {
            checkRemainSpecial();
        }
    }
    /// <summary>
    /// Chains the end-of-level bonus steps: explode leftover specials first, then spend remaining
    /// moves, and only when neither applies end the game.
    /// </summary>
    private void checkRemainSpecial()
    {
        if (boardInstance.checkBoardHaveSpecialCandy())
        {
            boardInstance.explodeRemainSpecial();
            switchToRemainSpecialState();
        }
        else
        {
            checkRemainTurn();
        }
    }
    /// <summary>
    /// Remaining moves are passed to the board as both arguments, e.g. 3 moves left gives
    /// proceedRemainTurn(3, 3).
    /// </summary>
    private void checkRemainTurn()
    {
        if (gameTurn > 0)
        {
            switchToRemainTurnState();
            boardInstance.proceedRemainTurn(gameTurn, gameTurn);
        }
        else
        {
            EndGame();
        }
    }

    /// <summary>
    /// Locks input and hides the menu. A winning board (any reward) goes through exp progress and
    /// reward before END; records win analytics, full or half win by whether all rewards were
    /// collected, and counts a solved puzzle for the week. A board with no reward darkens fully and
    /// goes straight to END with lose analytics.
    /// </summary>
    public void EndGame()
    {
        this.StopCoroutine("showMoreTurnCoroutine");
        boardInstance.disableBoardTouch();
        menuCanvas.gameObject.SetActive(false);
        if (boardInstance.isHaveReward())
        {
            checkUserLevelEarn();
            inGameAnalyticsData.WinMatch3 = 1;
            inGameAnalyticsData.LoseMatch3 = 0;
            inGameAnalyticsData.WinLoseRatio = (PlayerData.Current.TotalWins / (float) PlayerData.Current.TotalLoss);
            if (boardInstance.isGetAllReward())
            {

                AnalyticManager.Instance.SetFullWinUseEvent(GameModel.Instance.mapId);
            }
            else
            {
                AnalyticManager.Instance.SetHalfWinUseEvent(GameModel.Instance.mapId);
            }

            PlayerData.Current.puzzleSolvedInWeek++;
        }
        else
        {
            black.maxOn();
            switchToEndState();
            inGameAnalyticsData.WinMatch3 = 0;
            inGameAnalyticsData.LoseMatch3 = 1;
            AnalyticManager.Instance.SetLoseUseEvent(GameModel.Instance.mapId);
        }
    }

    /// <summary>
    /// The first-time tutorial replaces the earned exp with a fixed 15. The new level and exp are
    /// saved before the progress animation, which is given the old level and exp so it can animate
    /// from them. With zero exp the progress step is skipped.
    /// </summary>
    public void checkUserLevelEarn()
    {
        if (boardInstance.isInFirstTimeTutorial)
        {
            expEarn = 15;
        }
        
        int currentLevel = PlayerData.Current.Level;
        int currentExp = PlayerData.Current.exp;
        calculateNewLevel(currentLevel, currentExp, expEarn);
        if (expEarn > 0)
        {
            black.turnOn();
            boardInstance.showEndProgress(currentLevel, currentExp, expEarn);
            switchToEndProgressState();
        }
        else
        {
            checkReward();
        }
    }

    /// <summary>
    /// Adds the earned exp and carries over whole levels while it meets the requirement, using
    /// levelConfig indexed by level minus one. Example with a requirement of 100 at level 3 and 150
    /// at level 4: exp 80 plus 200 gives 280, leaving 180 at level 4, then 30 at level 5. At
    /// MAX_LEVEL exp is clamped to the requirement and the loop stops.
    /// </summary>
    public void calculateNewLevel(int currentLevel, int currentExp, int expearn)
    {
        currentExp += expearn;
        int requiredExp = GameModel.Instance.levelConfig[currentLevel - 1];
        bool islevelup = false;
        while (currentExp >= requiredExp)
        {
            if(currentLevel >= GameConsts.MAX_LEVEL) //max level is 15, user shouldn't get exp anymore
            {
                currentExp = requiredExp;
                break;
            }
            islevelup = true;
            currentLevel++;
            currentExp = currentExp - requiredExp;
            requiredExp = GameModel.Instance.levelConfig[currentLevel - 1];
            GameConsts.IsJustLevelUp = true;
        }

        saveRecord(currentLevel, currentExp, islevelup);
    }

    /// <summary>
    /// Writes level and exp to player data. On a level-up it posts analytics, resets the per-mode
    /// map progress to 0, refreshes unlocked item counts, packs and modes, and raises OnLevelUp for
    /// listeners.
    /// </summary>
    private void saveRecord(int level, int exp, bool islevelup)
    {
        PlayerData.Current.Level = level;
        PlayerData.Current.exp = exp;
        if (islevelup)
        {
            AnalyticManager.Instance.SetLevelUpEvent(level);
            if (level == 2) AnalyticManager.Instance.EngageLevel2UserABTesting();
            PlayerData.Current.currentmaplocket = 0;
            PlayerData.Current.currentmapgift = 0;
            PlayerData.Current.currentmapfeed = 0;
            PlayerData.Current.currentmapbaking = 0;
            PlayerData.Current.numofnewitemunlocked = GameModel.Instance.GetNumOfItemUnlockAtLevel( PlayerData.Current.Level);
            GameModel.Instance.loadUserPack(PlayerData.Current.Level);
            GameModel.Instance.refreshFullMode();
            EventDispatcher.Instance.PostEvent(EventID.OnLevelUp);
        }
    }
    
    /// <summary>
    /// Decides the last step before END: show the reward panel if the board holds any reward,
    /// otherwise darken fully and end.
    /// </summary>
    public void checkReward()
    {
        if (boardInstance.isHaveReward())
        {
            black.turnOn();
            boardInstance.showReward();
            switchToRewardState();
        }
        else
        {
            black.maxOn();
            switchToEndState();
        }
    }

    /// <summary>
    /// Spends one move and updates the counter and warning effect. When exactly 5 moves remain and
    /// the bonus board has not been shown yet, it asks analytics to engage the out-of-move offer,
    /// which WaitToShowMoreTurnPopup can later show.
    /// </summary>
    public void makeAMove()
    {
        gameTurn--;
        txtturn.text = gameTurn.ToString();
        outOfTurnEffect();
        
        if (gameTurn == 5 && !boardInstance.HaveShowMeoWBoard())
        {
            AnalyticManager.Instance.EngageOffer("OfferOutOfMoveDesicionPoint", null, "");
        }
    }

    /// <summary>
    /// Shows the low-moves effect at 1 to 5 moves left, unless the bonus board was already shown,
    /// and hides it at 0 or below.
    /// </summary>
    private void outOfTurnEffect()
    {
        if (gameTurn <= 0)
        {
            countEffect.gameObject.SetActive(false);
        }
        else if (gameTurn <= 5 && !boardInstance.HaveShowMeoWBoard())
        {
            countEffect.gameObject.SetActive(true);
        }
    }
    private void updateTurn()
    {
        txtturn.text = gameTurn.ToString();
    }

    public void updateTextCoin(bool withAnim = true)
    {
        if (withAnim)
        {
            AppManager.Instance.StartCoroutine(_updateTextCoin());
        }
        else
        {
            txtCoin.text = userCoin.ToString();
        }
    }

    /// <summary>
    /// Counts from the last shown value to the new one, one step per frame. Differences up to 120
    /// step by 1 (or -1); larger ones use a sixtieth of the difference. Example: 100 to 400 gives a
    /// step of 5, so about 60 frames. The loop can step one unit past the target, so the final line
    /// writes the exact value.
    /// </summary>
    private IEnumerator _updateTextCoin()
    {
        int currentCoin = oldUserCoin;
        oldUserCoin = userCoin;
        int distance = userCoin - currentCoin;
        int unit = 1;
        if (distance < 0)
        {
            unit = -1;
        }

        if (Math.Abs(distance) > 120)
        {
            unit = distance / 60;
        }

        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();
        // Runs while the counter has not yet passed the target in the step's direction; a
        // difference of 0 still steps once before ending.
        while ((currentCoin <= userCoin && unit > 0) || (currentCoin >= userCoin && unit < 0))
        {
            currentCoin += unit;
            txtCoin.text = currentCoin.ToString();
            yield return endFrame;
        }

        txtCoin.text = userCoin.ToString();
    }

    /// <summary>
    /// Takes the coin target from player data; the animated counter starts from the previously
    /// cached value.
    /// </summary>
    public void updateCoin(bool withAnim = true)
    {
        userCoin = PlayerData.Current.coin;
        updateTextCoin(withAnim);
    }
    /// <summary>
    /// Raises only the displayed target by the bonus; player data is not read or changed here.
    /// </summary>
    public void bonusCoin(int bonus)
    {
        userCoin += bonus;
        updateTextCoin();
    }

    public void updateTextDiamond(bool withAnim = true)
    {
        if (withAnim)
        {
            AppManager.Instance.StartCoroutine(_updateTextDiamond());
        }
        else
        {
            txtDiamond.text = userDiamond.ToString();
        }
    }

    /// <summary>
    /// Same stepping as the coin counter: step 1 for differences up to 120, otherwise difference
    /// divided by 60, then the exact value at the end.
    /// </summary>
    private IEnumerator _updateTextDiamond()
    {
        int currentDiamond = oldUserDiamond;
        oldUserDiamond = userDiamond;
        int distance = userDiamond - currentDiamond;
        int unit = 1;
        if (distance < 0)
        {
            unit = -1;
        }

        if (Math.Abs(distance) > 120)
        {
            unit = distance / 60;
        }

        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();
        while ((currentDiamond <= userDiamond && unit > 0) || (currentDiamond >= userDiamond && unit < 0))
        {
            currentDiamond += unit;
            txtDiamond.text = currentDiamond.ToString();
            yield return endFrame;
        }

        txtDiamond.text = userDiamond.ToString();
    }

    public void updateDiamond(bool withAnim = true)
    {
        userDiamond = PlayerData.Current.diamond;
        updateTextDiamond(withAnim);
    }
    
    /// <summary>
    /// ReferenceEquals compares with a plain null reference, bypassing UnityEngine.Object's
    /// overloaded equality, so a destroyed but still referenced shop manager is also updated.
    /// </summary>
    public void UpdateCoinAndDiamond(bool withAnim = true)
    {
        if (!ReferenceEquals(ShopManager.Instance, null))
        {
            ShopManager.Instance.UpdateCoinsAndDiamonds(withAnim);
        }
        updateCoin(withAnim);
        updateDiamond(withAnim);
    }

    public void switchReadyState()
    {
        state = State.READY;
    }
    private void switchToGoalState()
    {
        state = State.GOAL;
    }
    /// <summary>
    /// Waits 0.5 s in BEFORESTART before START enables input.
    /// </summary>
    public void switchToDelayStartState()
    {
        timecount = 0.5f;
        state = State.BEFORESTART;
    }
    /// <summary>
    /// Opens the board for input. Power-ups and their alert are enabled only outside the first-time
    /// tutorial. Held candies are released, the chain is reset and the hint countdown restarts.
    /// </summary>
    public void switchToStartState()
    {
        if (!boardInstance.isInFirstTimeTutorial)
        {
            PowerUpManager.Instance.enableTouchPowerUp();
            PowerUpManager.Instance.startTrackAlert();
        }
        boardInstance.enableBoardTouch();
        boardInstance.startRelease();
        boardInstance.resetChainCount();
        boardInstance.debugSetSpecial();
        timecount = GameModel.Instance.TIME_SHOW_HINT;
        state = State.START;
    }
    /// <summary>
    /// Locks power-ups, their alert and board touch while the board resolves; START unlocks them.
    /// </summary>
    public void switchToRunState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        boardInstance.disableBoardTouch();
        state = State.RUN;
    }
    public void switchToCrossState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        boardInstance.disableBoardTouch();
        state = State.CROSS;
    }
    public void switchToComboState()
    {
        state = State.COMBO;
    }
    public void switchToSwapState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        state = State.SWAP;
    }
    public void switchToSwapBackState()
    {
        state = State.SWAPBACK;
    }
    private void switchToMoreTurnState()
    {
        state = State.MORETURN;
    }
    public void switchToShuffleState()
    {
        state = State.SHUFFLE;
    }
    public void switchToMeoWState()
    {
        state = State.MEOW;
    }
    public void switchToRemainSpecialState()
    {
        state = State.REMAINSPECIAL;
    }
    public void switchToRemainTurnState()
    {
        state = State.REMAINTURN;
    }
    public void switchToEndProgressState()
    {
        state = State.ENDPROGRESS;
    }
    public void switchToRewardState()
    {
        state = State.REWARD;
    }
    public void switchToEndState()
    {
        state = State.END;
    }
    /// <summary>
    /// Locks all input and parks the state machine in a state with no handler, so only explicit
    /// calls (tutorials, popups, EndGame) move it on.
    /// </summary>
    public void switchToDisconnectState()
    {
        PowerUpManager.Instance.disableTouchPowerUp();
        PowerUpManager.Instance.stopAlertCoroutine();
        boardInstance.disableBoardTouch();
        state = State.DISCONNECT;
    }

    /// <summary>
    /// The score text always grows; the score bar gets the points only until it reports it is full.
    /// </summary>
    public void addScore(int val)
    {
        score += val;
        updateScore();
        if (!scoreBar.IsScoreBarMax())
        {
            scoreBar.addScore(val);
        }
    }

    public void updateScore()
    {
        txtscore.text = score.ToString();
    }

    public void addExpEarn(int val)
    {
        expEarn += val;
    }
    
    public void setExpEarn(int val)
    {
        expEarn = val;
    }

    /// <summary>
    /// Adds moves from any source and refreshes the counter without the warning effect check.
    /// </summary>
    public void addTurn(int turn)
    {
        gameTurn += turn;
        updateTurn();
    }

    public void addReward(int val)
    {
        reward += val;
    }

    public int getReward()
    {
        return reward;
    }

    /// <summary>
    /// Runs when the board is stable with no matches left. In the first-time tutorial it marks the
    /// current swipe step done and reopens input. Below level 4, after at least three loads, with
    /// gift columns present and the cat paw not yet used, it runs the cat-paw tutorial.
    /// </summary>
    public void checkEndGameAndShuffle()
    {
        if (boardInstance.isInFirstTimeTutorial)
        {
            isFinishTutorialMatchThree = true;
            switchToStartState();
        }
        
        else if (PlayerData.Current.Level < 4 && PlayerData.Current.timesLoadMatchThreeGame >= 3 && PlayerPrefs.GetInt("HAS_USE_CAT_PAW", 0) == 0
                 && GameModel.Instance.GIFT_COL != null && GameModel.Instance.GIFT_COL.Count > 0)
        {
            // Locks input before the cat-paw tutorial; its coroutine, or an early switch to RUN
            // when the player has no break power-ups, moves play on.
            switchToDisconnectState();
            ShowTutorialMatchThree(true);
        }
        else
        {
            // Normal flow: the chain reward text is shown if any, and the chain count is reset
            // before deciding whether the level is over.
            if (boardInstance.HaveRewardTextChainShow())
            {
                boardInstance.showRewardTextChain();
            }

            boardInstance.resetChainCount();
            if (boardInstance.isEndGame())
            {
                switchToDisconnectState();
                // With the goal met, leftover specials or moves go to the bonus board; with
                // neither, the game ends at once.
                if (boardInstance.IsBoardHaveSpecialCandy() || gameTurn > 0)
                {
                    showMeoWBoard();
                }
                else
                {
                    EndGame();
                }
            }
            else
            {
                if (IsOutOfTurn())
                {
                    // Goal not met and no moves: start the popup wait once. With moves, play
                    // resumes if a hint move exists, otherwise the board is shuffled.
                    if (showMoreTurnCoroutine == null)
                    {
                        showMoreTurnCoroutine = StartCoroutine(WaitToShowMoreTurnPopup());
                    }
                }
                else
                {
                    boardInstance.CountAllBoardHintCandy();
                    if (boardInstance.getListHintCount() > 0)
                    {
                        switchToDelayStartState();
                    }
                    else
                    {
                        shuffle();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the tutorial prefab once and reuses it on later calls. Its hierarchy is read by child
    /// index (panel at 0, tap prompt at 1, hand objects further down), so the prefab layout must
    /// match these indices. Right-to-left cultures get right-aligned, overflowing text.
    /// </summary>
    public void ShowTutorialMatchThree(bool isCatPawTut = false)
    {
        isFinishTutorialMatchThree = false; 
        BoardBehaviours.Instance.disableBoardTouch();
        if (tutorialObj == null)
        {
            tutorialObj = Instantiate(Resources.Load("prefabs/tutorial/DialogTutorialMatchThree")) as GameObject;
        }
        tutorialObj.transform.position = new Vector3(0, 7.0f, 0);
        Transform Ground = tutorialObj.transform.GetChild(0);
        Ground.gameObject.SetActive(false);
        GameObject GroundSecond = Ground.GetChild(1).gameObject;
        GameObject TapToContinue = tutorialObj.transform.GetChild(1).gameObject;
        TapToContinue.GetComponent<Text>().text = Singleton<GameText>.Instance.TEXT_PREFAB_TUTORIAL_TAP_TO_CONTINUE;
        Text txtTutorial = Ground.GetChild(1).GetChild(7).GetComponent<Text>();
        txtTutorial.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        if (LanguageManager.Instance.CurrentlyLoadedCulture.isRightToLeft)
        {
            txtTutorial.alignment = TextAnchor.MiddleRight;
            txtTutorial.horizontalOverflow = HorizontalWrapMode.Overflow;
        }

        // A cat-paw tutorial needs at least one break power-up; without one, the cat paw is
        // recorded as used, so the tutorial check in checkEndGameAndShuffle does not run it again,
        // and play resumes.
        if (!isCatPawTut)
        {
            StartCoroutine(TutorialMatchThreeProcess(tutorialObj.transform, Ground, GroundSecond, TapToContinue, txtTutorial));
        }
        else if (PlayerData.Current.powerupbreak>0)
        {
            StartCoroutine(TutorialMatchThreePowerUpProcess(tutorialObj.transform, Ground, GroundSecond, TapToContinue, txtTutorial));
        }
        else
        {
            PlayerPrefs.SetInt("HAS_USE_CAT_PAW", 1);
            switchToRunState();
        }

    }

    /// <summary>
    /// First-time script: after one second, tap through the intro messages, then two guided swipes
    /// one second apart. The tutorial flag is then cleared and board and power-up input are
    /// restored after a short lock.
    /// </summary>
    private IEnumerator TutorialMatchThreeProcess(Transform Tutorial, Transform Ground, GameObject GroundSecond, GameObject TapToContinue, Text txtTutorial)
    {
        yield return new WaitForSeconds(1f);
        Ground.gameObject.SetActive(true);
        string[] arrtext = Singleton<GameText>.Instance.MATCH_THREE_TUTORIAL_TEXT;
        TapToContinue.SetActive(true);
        yield return MatchThreeTutorialMessage(GroundSecond, TapToContinue, txtTutorial, arrtext);
        TapToContinue.SetActive(false);
        yield return TutorialMatchThreeSwipeProcess(Tutorial, Ground, GroundSecond, TapToContinue, txtTutorial, 1);
        yield return new WaitForSeconds(1f);
        yield return TutorialMatchThreeSwipeProcess(Tutorial, Ground, GroundSecond, TapToContinue, txtTutorial, 2);
        boardInstance.isInFirstTimeTutorial = false;
        boardInstance.disableBoardTouch();
        yield return new WaitForSeconds(1f);
        boardInstance.enableBoardTouch();
        PowerUpManager.Instance.enableTouchPowerUp();
        PowerUpManager.Instance.startTrackAlert();

    }

    /// <summary>
    /// Direction 1 guides a horizontal swap of cells (2,1) and (3,1) with one hand; direction 2
    /// shows the pillow text and guides a swap of (3,3) and (3,2) with another hand. TutorialCandy1
    /// and TutorialCandy2 expose those cells while the board is enabled.
    /// </summary>
    private IEnumerator TutorialMatchThreeSwipeProcess(Transform Tutorial, Transform Ground, GameObject GroundSecond, GameObject TapToContinue, Text txtTutorial, int direction)
    {
        isFinishTutorialMatchThree = false;
        MatchThreeTutorialPhaseNumber = 1;

        Ground.gameObject.SetActive(true);
        Transform HandDrag = null;
        
        if (direction == 2)
        {
            HandDrag = Tutorial.GetChild(5);
            txtTutorial.text = Singleton<GameText>.Instance.ConvertText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MATCH_THREE_SWAP_PILLOW, 25, 7);
            AnalyticManager.Instance.SetTutorialEvent(String.Empty);
            HandDrag.position = boardInstance.getObjectWithColRow(4, 2).transform.position - Vector3.right / 2 - Vector3.up;
            TutorialCandy1.x = 3;
            TutorialCandy1.y = 3;
            TutorialCandy2.x = 3;
            TutorialCandy2.y = 2;
        }
        else
        {
            HandDrag = Tutorial.GetChild(2);
            HandDrag.position = boardInstance.getObjectWithColRow(3, 1).transform.position + Vector3.right - Vector3.up;
            TutorialCandy1.x = 2;
            TutorialCandy1.y = 1;
            TutorialCandy2.x = 3;
            TutorialCandy2.y = 1; 
        }

        HandDrag.gameObject.SetActive(true);
        TrailRenderer trail = HandDrag.GetChild(0).GetChild(0).GetComponent<TrailRenderer>();
        trail.sortingLayerName = "overlay";
        trail.sortingOrder = 4;
        boardInstance.enableBoardTouch();

        // Polls each frame until the step is marked finished, which checkEndGameAndShuffle does
        // once the guided swap resolves. A tap hides the panel and hand so the swipe can be made,
        // and isResetTutorialMatchThree shows them again.
        while (!isFinishTutorialMatchThree)
        {
            if (isResetTutorialMatchThree)
            {
                isResetTutorialMatchThree = false;
                Ground.gameObject.SetActive(true);  
                HandDrag.gameObject.SetActive(true);
            }

            if (Input.GetMouseButtonDown(0))
            {
                Ground.gameObject.SetActive(false);
                HandDrag.gameObject.SetActive(false);
            }
            yield return null;
        }

        AnalyticManager.Instance.SetTutorialEvent(String.Empty);
        Ground.gameObject.SetActive(false);
        HandDrag.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Cat-paw script: message, then point at the break power-up, then at the first gift's target
    /// cell, then a final text that ends on a tap. Each pointing step waits for
    /// isFinishTutorialMatchThree to be set from outside and clears it for the next step.
    /// </summary>
    private IEnumerator TutorialMatchThreePowerUpProcess(Transform Tutorial, Transform Ground, GameObject GroundSecond, GameObject TapToContinue, Text txtTutorial)
    {
        //tutorial trap >> use break for first time
        PowerUpManager.Instance.turnOnBlack();
        int giftCol = GameModel.Instance.GIFT_COL[0];
        int giftRow = 0;
        // The cast requires the gift board (mode 1); any other board type throws
        // InvalidCastException here.
        BoardGiftBehaviour gift = (BoardGiftBehaviour)boardInstance;
        if (gift.giftList.Count > 0)
        {
            // The targeted cell is the gift column from GIFT_COL and one row past the first gift's
            // row; with no gifts the row stays 0.
            giftRow = gift.giftList[0].mRow + 1;
        }

        isFinishTutorialMatchThree = false;
        MatchThreeTutorialPhaseNumber = 2;
        Ground.gameObject.SetActive(true);
        TapToContinue.SetActive(true);
        yield return MatchThreeTutorialMessage(GroundSecond, TapToContinue, txtTutorial,
            new string[] {Singleton<GameText>.Instance.TEXT_TUTORIAL_MATCH_THREE_USE_POWER_UP});
        TapToContinue.SetActive(false);
        PowerUpBreak.GetComponent<BreakPiece>().enableTouch();
        boardInstance.disableBoardTouch();
        txtTutorial.text = Singleton<GameText>.Instance.TEXT_TUTORIAL_MATCH_THREE_SELECT_POWER_UP;
        // Turning the panel off and on again re-runs its enable handlers for the new text.
        Ground.gameObject.SetActive(false);
        Ground.gameObject.SetActive(true);
        AnalyticManager.Instance.SetTutorialEvent(String.Empty);
        Transform HandTouch = Tutorial.GetChild(4);
        HandTouch.gameObject.SetActive(true);
        HandTouch.position = PowerUpBreak.transform.position + Vector3.right - Vector3.up;
        TutorialCandy1.x = giftCol;
        TutorialCandy1.y = giftRow;
        // First wait: ends when the break power-up has been selected and the flag set.
        while (!isFinishTutorialMatchThree)
        {
            yield return null;
        }

        AnalyticManager.Instance.SetTutorialEvent(String.Empty);
        PowerUpBreak.GetComponent<BreakPiece>().disableTouch();
        isFinishTutorialMatchThree = false;
        txtTutorial.text = Singleton<GameText>.Instance.ConvertText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MATCH_THREE_SELECT_PILLOW, 25, 7);
        Ground.gameObject.SetActive(false);
        Ground.gameObject.SetActive(true);
        AnalyticManager.Instance.SetTutorialEvent(String.Empty);
        HandTouch.position = boardInstance.getObjectWithColRow(giftCol, giftRow).transform.position +
                             Vector3.right - Vector3.up;
        // Second wait: ends when the break has been used on the pointed cell.
        while (!isFinishTutorialMatchThree)
        {
            yield return null;
        }

        HandTouch.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        txtTutorial.text = Singleton<GameText>.Instance.ConvertText(Singleton<GameText>.Instance.TEXT_TUTORIAL_MATCH_THREE_SWAP_PILLOW, 25, 7);
        // After the final message a tap destroys the tutorial object, so the next
        // ShowTutorialMatchThree call loads a new one.
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }

        Object.Destroy(Tutorial.gameObject);
        AnalyticManager.Instance.SetTutorialEvent(String.Empty);
    }

    /// <summary>
    /// Converts each message in place with the same size arguments as the other tutorial texts and
    /// shows the first one. Taps are not read during the first second. Each tap then shows the next
    /// message and restarts the second panel, and a tap on the last message ends the loop; an empty
    /// array fails on the first index.
    /// </summary>
    private IEnumerator MatchThreeTutorialMessage(GameObject GroundSecond, GameObject TapToContinue, Text txtTutorial,
        string[] arrtext)
    {  
        for (var i = 0; i < arrtext.Length; i++)
        {
            arrtext[i] = Singleton<GameText>.Instance.ConvertText(arrtext[i], 25, 7);
        }
        int index = 0;
        txtTutorial.text = arrtext[index];
        bool isFinish = false;
        AnalyticManager.Instance.SetTutorialEvent(String.Empty);
        yield return new WaitForSeconds(1f);
        while (!isFinish)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (index < arrtext.Length - 1)
                {
                    AnalyticManager.Instance.SetTutorialEvent(String.Empty);
                    index++;
                    txtTutorial.text = arrtext[index];
                    GroundSecond.SetActive(false);
                    GroundSecond.SetActive(true);
                }
                else
                {
                    isFinish = true;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Back key priority: cancel a power-up being selected first. Otherwise, if the in-game menu is
    /// in the hierarchy, hide it when open or run its quit action when closed.
    /// </summary>
    public void OnTouchBackKey()
    {
        if (PowerUpManager.Instance.mPowerUpInSelect != null)
        {
            PowerUpManager.Instance.mPowerUpInSelect.cancel();
            return;
        }
        if (inGameMenu.gameObject.activeInHierarchy)
        {
            if (inGameMenu.isActive)
            {
                inGameMenu.HideMenu();
            }
            else
            {
                inGameMenu.OnQuitButtonClick();
            }
        }
    }

    /// <summary>
    /// Only stops Update from running state handlers; coroutines and timers outside the handlers go
    /// on.
    /// </summary>
    public void pauseGame()
    {
        if (!isPauseGame)
        {
            isPauseGame = true;
        }
    }
    public void resumeGame()
    {
        if (isPauseGame)
        {
            isPauseGame = false;
        }
    }
    public void quitGame()
    {
    }

    /// <summary>
    /// Restarts the idle countdown before a hint, e.g. after the player touches the board.
    /// </summary>
    public void resetTimeCountHint()
    {
        timecount = GameModel.Instance.TIME_SHOW_HINT;
    }

    /// <summary>
    /// Sets the moves label (first child of the turn text) and the score label from the current
    /// language's text.
    /// </summary>
    public void LoadLanguage()
    {
        Text txtremain = txtturn.transform.GetChild(0).GetComponent<Text>();
        txtremain.text = Singleton<GameText>.Instance.TEXT_INGAME_HUD_MOVES;
        txtscoreLabel.text = Singleton<GameText>.Instance.TEXT_SCORES;
    }

    /// <summary>
    /// Darkens the screen and locks the board and power-ups before showing the offer dialog. The
    /// third argument tells the dialog whether it is the out-of-moves case.
    /// </summary>
    private void ShowOffer(bool isMoreTurn = false)
    {
        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOn();
        BoardBehaviours.Instance.disableBoardTouch();
        PowerUpManager.Instance.disableTouchPowerUp();

        DialogDDNAOffer popupOffer = AppManager.ShowDialog<DialogDDNAOffer>("prefabs/simulation/DialogDDNAOffer");
        // The dialog's parent is attached to the main camera so the popup follows that camera.
        popupOffer.transform.parent.SetParent(Camera.main.transform);
        if (isMoreTurn)
        {
            popupOffer.SetDialogData(GameConsts.CachedOffer, true, true);
        }
        else
        {
            popupOffer.SetDialogData(GameConsts.CachedOffer, true, false);
        }
    }
    
    /// <summary>
    /// Takes a fade object from the global pool and starts its fly-and-fade with the given sprite,
    /// scale, rotation, duration, direction and strength.
    /// </summary>
    public void DoItemFadeFly(Vector3 startPosition, Sprite itemImage, Vector3 localScale, Vector3 Rotation , float duration = 1f, FlyAndFade.Direction direction = FlyAndFade.Direction.Up, int strength = 10)
    {
        GameObject go =
            GlobalObjectPool.Instance.getFromPoolFade(GlobalObjectPool.objectFade.items);
        go.GetComponent<FlyAndFade>().Init(startPosition, itemImage, localScale, Rotation, duration, direction, strength);
    }
}
