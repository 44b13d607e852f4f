/*
 * Represents a cat as an entry in the item panel and lets it be dragged into a garden. A pointer
 * press calls beginDrag, which clones this entry under the panel's holder, hides the entry's own
 * meow and starts the drag. The base Update then follows the mouse until the button is released
 * and calls endDrag. endDrag picks one outcome: cancel when the scroll rect never started a drag,
 * put back on the panel, donate, or drop on the ground, where PlaceMeowOnGarden spawns the garden
 * cat and records it in PlayerData. Init or LoadCatData must run before a drag, since they fill
 * meowProp and meowWearingHelper.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CatItemBehaviour : Item, IPointerDownHandler
{
    /// <summary>
    /// Data of the cat this entry shows; set by LoadCatData and passed on to the clone and to
    /// PlaceMeowOnGarden.
    /// </summary>
    [HideInInspector]
    public MeowProperties meowProp;

    /// <summary>
    /// Taken from the renderer under meowObj in setupMeow and used to dress that renderer with the
    /// cat's clothes.
    /// </summary>
    [HideInInspector]
    public MeowWearingHelper meowWearingHelper;

    /// <summary>
    /// Parent of the panel renderer; hidden while a drag is in progress and shown again when the
    /// cat returns to the panel.
    /// </summary>
    public GameObject meowObj;

    /// <summary>
    /// base.Init caches the RectTransform, Text and CanvasGroup that drag handling needs, then the
    /// cat data builds and dresses the renderer.
    /// </summary>
    public void Init(MeowProperties prop)
    {
        base.Init();

        LoadCatData(prop);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        beginDrag();
    }

    /// <summary>
    /// Does not call the base version, because the clone must be a CatItemBehaviour that receives
    /// meowProp; the other steps mirror Item.beginDrag.
    /// </summary>
    protected override void beginDrag()
    {
        notice.SetActive(false);
        disableBlockRayCast();
        // The clone is made before meowObj is hidden at the end of this method, so the clone's own
        // meow renderer stays visible.
        GameObject drag = Instantiate(this.gameObject);
        drag.transform.SetParent(PanelItemBehaviour.Instance.Holder);
        drag.transform.localScale = Vector3.one;
        mDraggingItem = drag.GetComponent<CatItemBehaviour>();
        mDraggingItem.notice.SetActive(false);

        CatItemBehaviour c = (CatItemBehaviour)mDraggingItem;
        // The clone's meowObj already holds the copied renderer, so setupMeow reuses that child
        // instead of loading a prefab, and Init caches the clone's CanvasGroup before
        // disableBlockRayCast uses it.
        c.Init(meowProp);
        c.disableBlockRayCast();

        // x and y come from the clone's world position while z is fixed at 5.
        mDraggingItem.transform.localPosition = new Vector3(mDraggingItem.transform.position.x,
                                                            mDraggingItem.transform.position.y,
                                                            5);

        // setupMeow pushed the renderer 50 units forward; this puts the clone's copy back at the
        // origin of its parent.
        mDraggingItem.GetComponentInChildren<SpineAnimationBehaviour>().transform.localPosition = new Vector3(0, 0, 0);

        PanelItemBehaviour.Instance.currentDraggingObject = mDraggingItem;
        isDrag = true;
        meowObj.SetActive(false);

        if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
        {
            SimulationInstanceBehaviour.Instance.IsFirstTimesTutorialStartDragCat = true;
        }
        
        // Stays disabled for the whole drag; each outcome except donation can re-enable it, but
        // only while no donate box is active.
        Singleton<DialogVisitorAndFriendController>.Instance.DisableOpen();
    }

    /// <summary>
    /// Order matters: endReset first restores raycasts and scrolling and clears isDrag, so Update
    /// stops calling endDrag. The flags on the clone then choose the outcome, checking panel before
    /// donation before ground.
    /// </summary>
    protected override void endDrag()
    {
        endReset();
        // When the scroll rect never registered the drag, the press counts as cancelled: the panel
        // meow reappears and the clone is destroyed.
        if (!PanelItemBehaviour.Instance.scrollRect.IsStartDrag)
        {
            if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
            {
                SimulationInstanceBehaviour.Instance.IsResetFirstTimesTutorialDragCat = true;
            }
            meowObj.SetActive(true);
            destroyDragObject();
            if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
                SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
            {
                Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
            }
            return;
        }
        if (mDraggingItem.isDropOnPanel)          // put back 
        {
            if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
                 SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
            {
                Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
            }
            endDragOnPanel();
            return;
        }
        // Donation leaves the visitor dialog disabled here.
        if (mDraggingItem.isDonated) { endDragOnDonateBox(); return; }
        // let it fall to ground
        endDragOnGround();
        if (SimulationInstanceBehaviour.Instance.DonateBox == null ||
            SimulationInstanceBehaviour.Instance.DonateBox.gameObject.activeSelf == false)
        {
            Singleton<DialogVisitorAndFriendController>.Instance.EnableOpen();
        }
    }

    /// <summary>
    /// Dropping into a full garden never places the cat; it goes back to the panel and a dialog
    /// opens instead.
    /// </summary>
    protected override void endDragOnGround()
    {
        // At the bus stop and the world gate there is no garden: the cat goes back to the panel.
        if (SimulationInstanceBehaviour.Instance.currentGarden == null)
        {
            endDragOnPanel();
            return;
        }
        if (SimulationInstanceBehaviour.Instance.currentGarden.IsFull())
        {
            endDragOnPanel();
            SimulationInstanceBehaviour.Instance.hideUI(false, true);
            // For example, a full garden with capacity 9 or more shows the storage-full alert,
            // while a full garden with capacity 6 opens DialogExtendPopulation.
            if (SimulationInstanceBehaviour.Instance.currentGarden.Capacity >= 9)
            {
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_STORAGE_FULL_TITLE,
                                     Singleton<GameText>.Instance.TEXT_DIALOG_STORAGE_FULL_DESC,
                                     () =>
                {
                    // The confirm and cancel callbacks both restore the same UI that was hidden
                    // just above.
                    SimulationInstanceBehaviour.Instance.showUI(true);
                    SimulationInstanceBehaviour.Instance.hideBotUI(false, true);
                },
                () =>
                {
                    SimulationInstanceBehaviour.Instance.showUI(true);
                    SimulationInstanceBehaviour.Instance.hideBotUI(false, true);
                });

            }
            else
            {
                DialogExtendPopulation pop = AppManager.ShowDialog<DialogExtendPopulation>("prefabs/simulation/DialogExtendPopulation");
            }

        }
        else
        {
            // The cat is placed at the mouse position converted to world space with z 0, and the
            // existing meowProp is passed so its id and clothes are kept.
            PlaceMeowOnGarden(SimulationInstanceBehaviour.Instance.currentGarden, meowProp.skin.ToString(), getWorldPosition(Input.mousePosition), meowProp);
            // After placing, the entry leaves the panel list and the clone is destroyed; this
            // entry is not reused.
            PanelItemBehaviour.Instance.scrollRect.removeCatFromList(this);
            PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;
            Object.Destroy(mDraggingItem.gameObject);

            if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
            {
                SimulationInstanceBehaviour.Instance.FinishFirstTimeTutorialPart();
            }

            // rating check
            if (PlayerPrefs.GetInt("record_rate_fifth_cat") != 1 && DialogRating.HaveUserFinishRatingGame() == false)
            {
                // PlayerPrefs.GetInt returns 0 for a missing key, so this prompt runs only once.
                // The key is set to 1 and saved before the rating dialog is scheduled, and only
                // when the total reaches five cats; for example, placing a fifth cat when 4 are
                // already placed triggers it.
                int totalCat = SimulationInstanceBehaviour.Instance.GetTotalCat();
                if (totalCat >= 5)
                {
                    PlayerPrefs.SetInt("record_rate_fifth_cat", 1);
                    PlayerPrefs.Save();
                    AppManager.Instance.SafeRunAction(() =>
                    {
                        SimulationInstanceBehaviour.Instance.hideUI(false, true);
                        AppManager.ShowRating("record_rate_fifth_cat");
                    }, 0.5f);
                }
            }
            // Saves even when no rating prompt runs; PlaceMeowOnGarden has already saved once.
            PlayerData.Save();
        }
    }

    /// <summary>
    /// Destroys the clone, shows the panel meow again and points mDraggingItem back at this entry
    /// so no field keeps the destroyed clone.
    /// </summary>
    protected override void endDragOnPanel()
    {
        Object.Destroy(mDraggingItem.gameObject);
        meowObj.SetActive(true);
        mDraggingItem = this;
        PanelItemBehaviour.Instance.scrollRect.IsStartDrag = false;

        if (SimulationInstanceBehaviour.Instance.IsInFirstTimesTutorialPhaseThree())
        {
            SimulationInstanceBehaviour.Instance.IsResetFirstTimesTutorialDragCat = true;
        }
    }

    protected override void updateStatus()
    {
    }

    /// <summary>
    /// Overridden to do nothing, so the donate path's subtraction leaves the cat entry's count and
    /// label unchanged; updateStatus is empty for the same reason.
    /// </summary>
    public override void substractQuatity(int val)
    {
    }

    /// <summary>
    /// Builds the panel renderer only once. If meowObj already has a child it is reused; otherwise
    /// the prefab for the skin is loaded, parented, moved 50 units forward and put on the overlay
    /// sorting layer at order 4.
    /// </summary>
    void setupMeow(string skin)
    {
        GameObject meowRenderer;
        if (meowObj.transform.childCount > 0)
        {
            meowRenderer = meowObj.transform.GetChild(0).gameObject;
        }
        else
        {
            meowRenderer = Instantiate(Resources.Load("prefabs/ai/meowrenderer/" + skin)) as GameObject;
            meowRenderer.transform.SetParent(this.meowObj.transform);
            meowRenderer.transform.localScale = Vector3.one;
            meowRenderer.transform.localPosition += Vector3.forward * 50;

            SpineAnimationBehaviour meow = meowRenderer.GetComponent<SpineAnimationBehaviour>();
            meow.Init();
            meow.changeSortingLayer("overlay", 4);
        }
        meowWearingHelper = meowRenderer.GetComponent<MeowWearingHelper>();
    }
    
    /// <summary>
    /// Slots equal to the empty string are skipped, so only worn clothes are applied. The renderer
    /// must exist first, which is why setupMeow runs before the clothes are set.
    /// </summary>
    public void LoadCatData(MeowProperties prop)
    {
        meowProp = prop;
        setupMeow(meowProp.skin.ToString());

        string clothHead = meowProp.clothHead;
        string clothFace = meowProp.clothFace;
        string clothNeck = meowProp.clothNeck;
        string clothWing = meowProp.clothWings;

        if(clothHead != string.Empty) meowWearingHelper.SetCloth("Head", clothHead);
        if (clothFace != string.Empty) meowWearingHelper.SetCloth("Face", clothFace);
        if (clothNeck != string.Empty) meowWearingHelper.SetCloth("Neck", clothNeck);
        if (clothWing != string.Empty) meowWearingHelper.SetCloth("Wings", clothWing);
    }

    /// <summary>
    /// Static so callers holding only a skin and a position can place a cat. A null prop, or one
    /// with id 0, makes MeowBehaviour create new data; any other prop is loaded as it is.
    /// </summary>
    public static void PlaceMeowOnGarden(GardenBehaviour garden, string skin, Vector3 position, MeowProperties prop = null)
    {
        // The prefab path depends on the skin's rate: rate text R and skin S give
        // prefabs/ai/meow/, then R in lower case, then /S.
        string rate = GameModel.Instance.catRate[skin].ToLower();

        GameObject meowObj = Instantiate(Resources.Load("prefabs/ai/meow/" + rate + "/" + skin)) as GameObject;

        meowObj.transform.SetParent(garden.MeowHolder);
        meowObj.transform.position = position;
        MeowBehaviour meow = meowObj.GetComponent<MeowBehaviour>();
        if (prop == null || prop.id == 0)
        {
            meow.CreateNew();
        }
        else
        {
            meow.LoadCatData(prop);
        }

        int gardenIndex = garden.mIndex;
        meow.meowProperties.gardenIndex = gardenIndex;

        // The garden's cat dictionary is created on first use; Dictionary.Add throws if a cat with
        // the same id is already recorded there.
        if (PlayerData.Current.gardens[gardenIndex].catList == null)
        {
            PlayerData.Current.gardens[gardenIndex].catList = new Dictionary<int, MeowProperties>();
        }
        PlayerData.Current.gardens[gardenIndex].catList.Add(meow.meowProperties.id, meow.meowProperties);

        garden.meowList.Add(meow);

        PlayerData.Save();
    }
}
