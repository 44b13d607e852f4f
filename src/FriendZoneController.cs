/*
 * Shows a friend's garden space as a row of screens the camera swipes between, using FriendData
 * taken from FirebaseManager. Start builds the gardens for the loaded space. Drags call move and
 * release, which either tween the camera holder to a neighbouring screen or snap it back. Update
 * treats a short press-and-release on empty ground as a tap on the current garden.
 * currentScreenIndex picks both the screen and its camPosArray entry, so these lists must stay
 * aligned. OnTouchHome submits the visitor's review and returns to the player's own simulation
 * scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FriendZoneController : Singleton<FriendZoneController>
{
    public WorldType currentSpace;
    public FriendInfoPanel friendInfo;
    public FriendData friendData;
    [Space, Header("Camera")] public Transform cameraHolder;
    public Camera mainCamera;
    public Vector3[] camPosArray;
    public int currentScreenIndex;

    [Header("Other")] public GameObject dialogPreventRayCast;
    public FriendGroundMoveController groundMove;
    public BlackEffect black;

    /// <summary>
    /// Holds every garden object of the space in order, locked ones included; screen indices refer
    /// to this list.
    /// </summary>
    List<GameObject> screenlist = new List<GameObject>();
    Vector3 startTouchPos;

    public List<GardenBehaviour> gardenList;
    public GardenBehaviour[] gardenObjects;

    [HideInInspector] public bool isCameraMoving;
    /// <summary>
    /// True while a DOTween camera move is running; release is ignored until the move finishes.
    /// </summary>
    private bool isStartMoving;
    const float CameraSwapSpeed = 25f;
    const float CameraBackSpeed = 3f;
    private Transform currentScreen;
    public GardenBehaviour currentGarden;
    Vector3 cameraDes;

    protected override void Awake()
    {
        base.Awake();
        // friendData must be set before Start, because LoadGarden reads currentSpaceLoading and
        // gardens from it.
        friendData = Singleton<FirebaseManager>.Instance.FriendData;
        if (friendInfo != null && friendData != null)
        {
            friendInfo.LoadInfo(friendData);
        }
    }

    void Start()
    {
        LoadGarden();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            startTouchPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (currentGarden != null)
            {
                // Counts as a tap only if the pointer moved less than 100 screen pixels between
                // press and release; a longer move is a swipe.
                if ((Input.mousePosition - startTouchPos).magnitude < 100)
                {
                    Vector3 touchPos = GameUtils.GetMouseWorldPosition(Camera.main);
                    touchPos.z = 0;

                    // Any obstacle- or cat-tagged collider within 0.3 world units of the tap takes
                    // priority, so the garden touch is skipped.
                    Collider2D[] cols = Physics2D.OverlapCircleAll(touchPos, 0.3f);
                    bool isIgnoreClick = false;
                    for (int i = 0; i < cols.Length; i++)
                    {
                        if (cols [i].CompareTag("obstacle") || cols[i].CompareTag("cat"))
                        {
                            isIgnoreClick = true;
                            break;
                        }
                    }

                    if (!isIgnoreClick)
                    {

                        // Drops the first six characters of the garden's mID, which must therefore
                        // be at least six long or Substring throws.
                        string id = currentGarden.mInfo.mID.Substring(6);

                        Singleton<TouchGardenBehaviour>.Instance.OnTouch(id);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// friendData.gardens is laid out as consecutive blocks of Earth, Sky and Wonderland gardens.
    /// For space 1, for example, the loop reads indices from NUM_OF_EARTH_GARDEN up to
    /// NUM_OF_EARTH_GARDEN + NUM_OF_SKY_GARDEN - 1, together with the matching entries of
    /// gardenConfigs.
    /// </summary>
    void LoadGarden()
    {
        gardenList = new List<GardenBehaviour>();
        List<GardenInfo> infoList = new List<GardenInfo>();
        List<string> stringConfigList = new List<string>();
        switch (friendData.currentSpaceLoading)
        {
            case 0:
                for (int i = 0; i < GameConsts.NUM_OF_EARTH_GARDEN; i++)
                {
                    infoList.Add(friendData.gardens[i]);
                    stringConfigList.Add(GameModel.Instance.gardenConfigs[i]);
                }
                break;
            case 1:
                for (int i = GameConsts.NUM_OF_EARTH_GARDEN;
                    i < GameConsts.NUM_OF_EARTH_GARDEN + GameConsts.NUM_OF_SKY_GARDEN;
                    i++)
                {
                    infoList.Add(friendData.gardens[i]);
                    stringConfigList.Add(GameModel.Instance.gardenConfigs[i]);
                }
                break;
            case 2:
                for (int i = GameConsts.NUM_OF_EARTH_GARDEN + GameConsts.NUM_OF_SKY_GARDEN;
                    i < GameConsts.NUM_OF_EARTH_GARDEN + GameConsts.NUM_OF_SKY_GARDEN + GameConsts.NUM_OF_WONDERLAND_GARDEN;
                    i++)
                {
                    infoList.Add(friendData.gardens[i]);
                    stringConfigList.Add(GameModel.Instance.gardenConfigs[i]);
                }
                break;
        }

        // Pads infoList with default GardenInfo entries up to the number of configs, then writes
        // the space's slice back into friendData.gardens at that space's block offset.
        if (infoList.Count < stringConfigList.Count)
        {
            for (var i = infoList.Count; i < stringConfigList.Count; i++)
            {
                infoList.Add(new GardenInfo(i, stringConfigList[i], null, false, null, 5));
            }
            switch (friendData.currentSpaceLoading)
            {
                case 0:
                    for (int i = 0; i < GameConsts.NUM_OF_EARTH_GARDEN; i++)
                    {
                        friendData.gardens[i] = infoList[i];
                    }
                    break;
                case 1:
                    for (int i = 0; i < GameConsts.NUM_OF_SKY_GARDEN; i++)
                    {
                        friendData.gardens[i + GameConsts.NUM_OF_EARTH_GARDEN] = infoList[i];
                    }
                    break;
                case 2:
                    for (int i = 0; i < GameConsts.NUM_OF_WONDERLAND_GARDEN; i++)
                    {
                        friendData.gardens[i + GameConsts.NUM_OF_EARTH_GARDEN + GameConsts.NUM_OF_SKY_GARDEN] = infoList[i];
                    }
                    break;
            }
        }
        // i is the slot among the space's garden objects; indexGarden adds the block offset,
        // giving the global garden index used for Init and the default cat.
        for (var i = 0; i < infoList.Count; i++)
        {
            int indexGarden = i;
            switch (friendData.currentSpaceLoading)
            {
                case 0:
                    indexGarden = i;
                    break;
                case 1:
                    indexGarden = i + GameConsts.NUM_OF_EARTH_GARDEN;
                    break;
                case 2:
                    indexGarden = i + GameConsts.NUM_OF_EARTH_GARDEN + GameConsts.NUM_OF_SKY_GARDEN;
                    break;
            }
            
            loadGardenObject(i, infoList[i], indexGarden);
        }
        // Requires at least one unblocked garden in the space, because gardenList holds only
        // unblocked ones.
        currentGarden = gardenList[0];

    }

    /// <summary>
    /// index selects the scene object and indexGarden is the global garden id. A garden is
    /// re-initialised when a default cat is added to it.
    /// </summary>
    void loadGardenObject(int index, GardenInfo info, int indexGarden)
    {
        GardenBehaviour garden = gardenObjects[index];
        garden.Init(indexGarden, info);
        if (info.isUnblock)
        {
            gardenList.Add(garden);
        }
        // Every garden becomes a swipe screen, whether locked or not.
        screenlist.Add(gardenObjects[index].gameObject);
        // Unblocked gardens keep their saved cats; only locked gardens with no cats get the
        // default one below.
        if (info.isUnblock) { return; }
        if (info.catList == null || info.catList.Count == 0)
        {
            info.catList = new Dictionary<int, MeowProperties>();
            // Defaults to a common Munchkin for index 0 and for any index not listed. For example,
            // indexGarden 8 gives a rare Sphynx, and only index 5 turns the sandbox flag off.
            MeowSkin skinId = MeowSkin.Munchkin;
            MeowRate catRateId = MeowRate.COMMON;
            var mIsUseSanbox = true;
            switch (indexGarden)
            {
                case 1:
                    skinId = MeowSkin.SerkirkRex;
                    catRateId = MeowRate.RARE;
                    break;
                case 2:
                    skinId = MeowSkin.TurkishAngora;
                    catRateId = MeowRate.COMMON;
                    break;
                case 3:
                    skinId = MeowSkin.Galaxy;
                    catRateId = MeowRate.COMMON;
                    break;
                case 4:
                    skinId = MeowSkin.Candy;
                    catRateId = MeowRate.COMMON;
                    break;
                case 5:
                    skinId = MeowSkin.Exotic;
                    catRateId = MeowRate.COMMON;
                    mIsUseSanbox = false;
                    break;

                case 6:
                    skinId = MeowSkin.Tonkinese;
                    catRateId = MeowRate.RARE;
                    break;
                case 7:
                    skinId = MeowSkin.Singapura;
                    catRateId = MeowRate.COMMON;
                    break;
                case 8:
                    skinId = MeowSkin.Sphynx;
                    catRateId = MeowRate.RARE;
                    break;
                case 9:
                    skinId = MeowSkin.Napoleon;
                    catRateId = MeowRate.RARE;
                    break;
                case 10:
                    skinId = MeowSkin.Lambkin;
                    catRateId = MeowRate.LEGENDARY;
                    break;
            }

            // The new cat is stored under its own id, and the garden is initialised again so that
            // it shows the cat.
            var prop = new MeowProperties(skinId, catRateId, mIsUseSanbox, indexGarden);
            info.catList.Add(prop.id, prop);
            garden.Init(indexGarden, info);
        }
    }

    /// <summary>
    /// The camera moves half the drag distance, in the opposite direction. It does not move past
    /// the first screen for rightward drags or past the last screen for leftward ones.
    /// </summary>
    public void move(Vector3 distance)
    {
        var pos = cameraHolder.position;

        pos.x -= distance.x / 2;
        if (currentScreenIndex == 0 && distance.x > 0) { return; }
        if (currentScreenIndex == screenlist.Count - 1 && distance.x < 0) { return; }
        cameraHolder.position = pos;
        isCameraMoving = true;
    }

    public void release()
    {
        // Ignored while a tween is running, so a release during an animation does not start a
        // second move.
        if (isStartMoving) { return; }
        var pos = cameraHolder.position;
        // The holder must be more than one fifteenth of the camera width past the current screen
        // to change screens. With a width of 15 that is 1 unit; a shorter drag snaps back.
        if (pos.x > GetCurrentCameraPosition().x + GameModel.Instance.CameraWidth / 15f)
        {
            switchNextScreen();
        }
        else if (pos.x < GetCurrentCameraPosition().x - GameModel.Instance.CameraWidth / 15f)
        {
            switchPreviousScreen();
        }
        else
        {
            backToCurrentScreen(CameraBackSpeed);
        }
    }

    void switchPreviousScreen()
    {
        currentScreenIndex--;
        updateCurrentScreen();
    }

    void switchNextScreen()
    {
        currentScreenIndex++;
        updateCurrentScreen();
    }

    void moveToNextScreen()
    {
        currentScreenIndex++;
        updateCurrentScreen(true);
    }

    public void MoveToGarden(int idGarden)
    {
        currentScreenIndex = idGarden;
        updateCurrentScreen();
    }
    /// <summary>
    /// The callback runs 0.4 seconds later, the same length as the camera tween.
    /// </summary>
    public void MoveToGarden(int gardenId, System.Action callbackDelay)
    {
        MoveToGarden(gardenId);
        Run.After(.4f, callbackDelay);
    }

    /// <summary>
    /// Clamps the index to [0, screenlist.Count - 1], so stepping past either end, or passing an
    /// out-of-range garden id, lands on the nearest end screen.
    /// </summary>
    void updateCurrentScreen(bool InstantlyMove = false)
    {
        if (currentScreenIndex < 0)
            currentScreenIndex = 0;
        else if (currentScreenIndex >= screenlist.Count)
            currentScreenIndex = screenlist.Count - 1;
        currentScreen = screenlist[currentScreenIndex].transform;
        currentGarden = currentScreen.GetComponent<GardenBehaviour>();

        // An instant move places the holder directly and aligns the AppManager camera without
        // tweening. In that case groundMove is not re-enabled here.
        if (InstantlyMove)
        {
            cameraHolder.position = (GetCurrentCameraPosition());
            AppManager.SetToCameraPosition(MonoSingleton<AppManager>.Instance.transform, 0.0f, 0.0f, 1.0f);
            return;
        }
        backToCurrentScreen(CameraSwapSpeed);
    }
    /// <summary>
    /// Like a tweened screen change to screen 0, but it finishes through
    /// OnCameraCompletedWithoutGroundActive, so groundMove is left as it is.
    /// </summary>
    public void MoveToFirstGarden()
    {
        currentScreenIndex = 0;
        currentScreen = screenlist[currentScreenIndex].transform;
        currentGarden = currentScreen.GetComponent<GardenBehaviour>();
        
        cameraDes = GetCurrentCameraPosition();
        cameraDes.z = -10f;
        isStartMoving = true;
        const float time = 0.4f;
        cameraHolder.DOMoveX(cameraDes.x, time).OnComplete(OnCameraCompletedWithoutGroundActive);
    }

    /// <summary>
    /// Only x is tweened, over a fixed 0.4 seconds, so the holder keeps its own y and z.
    /// </summary>
    void backToCurrentScreen(float movespeed = CameraSwapSpeed)
    {
        cameraDes = GetCurrentCameraPosition();
        cameraDes.z = -10f;
        isStartMoving = true;
        const float time = 0.4f;
        // On completion, OnCameraMoveDone clears both movement flags and enables groundMove.
        cameraHolder.DOMoveX(cameraDes.x, time).OnComplete(OnCameraMoveDone);
    }

    void OnCameraMoveDone()
    {
        groundMove.gameObject.SetActive(true);
        isStartMoving = false;
        isCameraMoving = false;
        if (currentGarden == null)
        {
            return;
        }
    }
    /// <summary>
    /// Clears the movement flags like OnCameraMoveDone, but does not enable groundMove.
    /// </summary>
    void OnCameraCompletedWithoutGroundActive()
    {
        isStartMoving = false;
        isCameraMoving = false;
        if (currentGarden == null)
        {
                return;
        }
        
    }

    /// <summary>
    /// camPosArray needs an entry for every index in screenlist, or this throws.
    /// </summary>
    public Vector3 GetCurrentCameraPosition()
    {
        return camPosArray[currentScreenIndex];
    }

    /// <summary>
    /// Builds the review from the signed-in GetSocial user, the review dialog's comment and rating,
    /// and the player's level. It files the review under the friend's getSocialId.
    /// </summary>
    public void OnTouchHome()
    {
        VisitorReview visitor = new VisitorReview();
        visitor.avatarUrl = GetSocialSdk.Core.GetSocial.User.AvatarUrl;
        visitor.comment = DialogReviewController.Instance.GetComment();
        visitor.displayName = GetSocialSdk.Core.GetSocial.User.DisplayName;
        visitor.getSocialId = GetSocialSdk.Core.GetSocial.User.Id;
        visitor.rating = DialogReviewController.Instance.GetRating();
        visitor.level = PlayerData.Current.Level; 
        FirebaseManager.Instance.SubmitReview(friendData.getSocialId, visitor);
       
        // Picks the scene from the player's own GardenTypeId; any value other than 0, 1 or 2
        // submits the review but loads no scene.
        if (PlayerData.Current.GardenTypeId == 0)
        {
            NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation", 50);
        }
        else if (PlayerData.Current.GardenTypeId == 1)
        {
            NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_Sky", 50);
        }
        else if (PlayerData.Current.GardenTypeId == 2)
        {
            NewLoadingScreenBehaviour.Instance.LoadScene("State_Simulation_WonderLand", 50);
        }
    }
}
