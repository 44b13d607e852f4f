/*
 * The concrete inventory panel, with three tabs (cats, clothes and effects), shop buttons, drop
 * handling and capacity checks, reached through a static Instance. Init normalizes each cat's
 * clothing slots, loads every list from PlayerData.Current into scrollRect, refreshes the labels,
 * enables all tabs and leaves the panel inactive in state DISCONNECT. The return methods switch to
 * the matching tab, then either raise the count of an item already listed or insert a new entry at
 * the front or near the mouse. Cloth dropped from a cat is accepted only while the inventory has
 * room. The tab and shop handlers are blocked during tutorials, and the warning dialogs lead into
 * the coin or diamond shop.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections.Generic;

public class PanelItemBehaviour : Panel {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before Awake runs and after the panel
	/// is destroyed.
	/// </summary>
	public static PanelItemBehaviour Instance { get { return mInstance; } }
	static PanelItemBehaviour mInstance = null;

    public bool isInited = false;

	#region Tab handler
	/// <summary>
	/// The three tab arrays are indexed 0 for cats, 1 for clothes and 2 for effects, so each needs
	/// at least three elements.
	/// </summary>
	[Header("Tab")] public Color[] colorTab;
    public Image[] tabImage;
    public Text[] tabQuantity;
    public Image disableDragMeowImage;

	#endregion

	void Awake() {
        mInstance = this;
    }

	#region Shop
	[Header("Button Shop")] public Button catShop;
	public Button toyShop;
	public Button giftShop;

	public Transform tutorialPos;

	#endregion

	/// <summary>
	/// Sets IsFirstTime in both branches, so Init skips this cat from then on. When a cloth map
	/// exists, each empty slot string is filled from the "Face", "Head", "Neck" and "Wings"
	/// entries. Otherwise, null slots become empty strings.
	/// </summary>
	public MeowProperties FirstTimeContent(MeowProperties meowProperties) {
		if (meowProperties.cloth != null) {
			if (string.IsNullOrEmpty(meowProperties.clothFace))
				meowProperties.clothFace = meowProperties.cloth["Face"];

			if (string.IsNullOrEmpty(meowProperties.clothHead))
				meowProperties.clothHead = meowProperties.cloth["Head"];

			if (string.IsNullOrEmpty(meowProperties.clothNeck))
				meowProperties.clothNeck = meowProperties.cloth["Neck"];

			if (string.IsNullOrEmpty(meowProperties.clothWings))
				meowProperties.clothWings = meowProperties.cloth["Wings"];

			meowProperties.IsFirstTime = true;
		} else {
			//  add for robustness
			if (meowProperties.clothFace == null) {
				meowProperties.clothFace = string.Empty;
			}
			if (meowProperties.clothHead == null) {
				meowProperties.clothHead = string.Empty;
			}
			if (meowProperties.clothNeck == null) {
				meowProperties.clothNeck = string.Empty;
			}
			if (meowProperties.clothWings == null) {
				meowProperties.clothWings = string.Empty;
			}
			meowProperties.IsFirstTime = true;
		}
		return meowProperties;
	}

	/// <summary>
	/// Does not call base.Init and repeats its steps itself. The cats are normalized before
	/// scrollRect.init, so the list is built from the normalized data.
	/// </summary>
	public override void Init() {
		rectTransform = GetComponent<RectTransform>();

		for (int index = 0; index < PlayerData.Current.cats.Count; index++) {
			if (!PlayerData.Current.cats[index].IsFirstTime) {
				PlayerData.Current.cats[index] = FirstTimeContent(PlayerData.Current.cats[index]);
			}
		}

		scrollRect.init(PlayerData.Current.cats,
						PlayerData.Current.cloths,
						PlayerData.Current.effects,
						PlayerData.Current.clothsList,
						PlayerData.Current.effectsList);

		updateCurrentNumOfItemText();

		userMaxNum = PlayerData.Current.capacity;
		updateStatus();
        UpdateTabQuantity();
		ResetTab();
        // DISCONNECT, not DISAPPEAR, marks a panel that was initialised but has never been opened.
        // appear reactivates it.
        state = State.DISCONNECT;
        gameObject.SetActive(false);
		// Each call adds listeners again, so a second Init would make every click run its handler
		// twice.
		InitButton();
    }

	private void InitButton() {
		// Missing buttons are skipped here, but OpenTab* uses all three buttons without checking
		// them.
		if (catShop) {
			catShop.onClick.AddListener(OnCatShopClick);
		}

		if (toyShop) {
			toyShop.onClick.AddListener(OnToyShopClick);
		}

		if (giftShop) {
			giftShop.onClick.AddListener(OnBoxShopClick);
		}
	}

	public void HideUFO() {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.animBtnUFO.gameObject.SetActive(false);
	}

	private void DoOpenShop(Transform shopTransform) {
		HideUFO();
		Singleton<SoundController>.Instance.playButtonSound();
    }

    public void OnDestroy() {
		mInstance = null;
    }

    /// <summary>
    /// Switching to the cat tab first can do nothing during the tutorial or while the tab is
    /// disabled. Only the insertion still happens. isFirst puts the cat at the front, and otherwise
    /// it goes near the mouse's world position. isAddNew counts the cat toward newCatInWeek.
    /// </summary>
    public void returnCatToPanel(string catid, bool isFirst = false, bool isAddNew = true) {
        OnClickTabCat();
        MeowProperties meowProperties = new MeowProperties(catid);
        if (isFirst) scrollRect.addCatToFirst(meowProperties);
        else scrollRect.insertCatToList(meowProperties, getWorldPosition(Input.mousePosition));

		if (isAddNew) {
			PlayerData.Current.newCatInWeek += 1;
		}
    }

    /// <summary>
    /// Same as the string overload, but it reuses an existing properties object instead of building
    /// one from the id.
    /// </summary>
    public void returnCatToPanel(MeowProperties meoProp, bool isFirst = false, bool isAddNew = true) {
        OnClickTabCat();
        if (isFirst) scrollRect.addCatToFirst(meoProp);
        else scrollRect.insertCatToList(meoProp, getWorldPosition(Input.mousePosition));
        if (isAddNew) {
            PlayerData.Current.newCatInWeek += 1;
        }
    }

    public void returnClothToPanel(string type, string id, bool isFirst = false) {
        OnClickTabSuit();

        // An outfit already listed only has its count raised by one, whatever isFirst says. Only a
        // new entry is placed at the front or near the mouse.
        if (scrollRect.IsItemInList(id, type)) {
            scrollRect.addClothToList(type, id, 1);
        } else if(isFirst) {
            scrollRect.insertClothToFirst(type, id, 1);
        } else {
            scrollRect.insertClothToList(type, id, getWorldPosition(Input.mousePosition), 1);
        }
    }

    public void returnEffectToPanel(string id, int quatity = 1) {
        OnClickTabToy();

        // Effects are looked up with an empty type string.
        if (scrollRect.IsItemInList(id, string.Empty)) {
            scrollRect.addEffectToList(id, quatity);
        } else {
            scrollRect.insertEffectToList(id, getWorldPosition(Input.mousePosition), quatity);
        }		
    }

	/// <summary>
	/// Same stacking or insertion as returnEffectToPanel, but without switching to the toy tab.
	/// </summary>
	public void UpdateBoughtItem(string id, int quality = 1) {
		if (scrollRect.IsItemInList(id, string.Empty)) {
			scrollRect.addEffectToList(id, quality);
		} else {
			scrollRect.insertEffectToList(id, getWorldPosition(Input.mousePosition), quality);
		}
	}

    /// <summary>
    /// Only acts when the outfit is already listed, and then calls addClothToList with -1.
    /// </summary>
    public void removeOneClothOutOfPanel(string type, string id) {
        if (scrollRect.IsItemInList(id, type)) {
            scrollRect.addClothToList(type, id, -1);
        }
    }

    public void updateNotice() {
        scrollRect.updateNotice();
    }

    #region drag handler
    public override void OnDrop(PointerEventData eventData) {
        if(currentDraggingObject == null) return;

        // The dragged item is cast according to its tag, so a tag that doesn't match its component
        // type throws InvalidCastException. Other tags are ignored.
        if (currentDraggingObject.tag == "catitem") {
            onDrop((CatItemBehaviour)currentDraggingObject);
        } else if(currentDraggingObject.tag == "clothitem") {
            onDrop((ClothItemBehaviour)currentDraggingObject);
        }
    }

    private void onDrop(CatItemBehaviour catItem) {
        // Only marks the item. The panel itself changes nothing for cats.
        catItem.isDropOnPanel = true;
    }

    private void onDrop(ClothItemBehaviour clothItem) {
        // An equipped cloth is coming off a cat and needs a free slot. An unequipped one already
        // belongs to the panel and is only marked.
        if (clothItem.isEquiped) {
            if(!IsInventoryFull()) {
                DragFromCatInfoToPanelSuccess(clothItem, clothItem.mType, clothItem.mID);
            }else {
                DragFromCatInfoToPanelFail(clothItem);				
            }
        } else {
            clothItem.isDropOnPanel = true;
        }
    }

    void DragFromCatInfoToPanelSuccess(ClothItemBehaviour clothItem, string type, string id) {        
        // The cloth is added to the list before the count is refreshed. Then the dragged copy is
        // destroyed and the reference cleared, so later drops don't see it.
        returnClothToPanel(type, id);
        scrollRect.updateNumOfItem();
        Destroy(clothItem.gameObject);
        currentDraggingObject = null;
    }

    void DragFromCatInfoToPanelFail(ClothItemBehaviour clothItem) {
        // Snaps the panel to its hidden position without changing state, re-enables every tab and
        // shows the no-space dialog. The dragged cloth is destroyed without being added to the
        // list.
        goback();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(true, true);
        tabCatEnable = true;
        tabClothEnable = true;
        tabToyEnable = true;
        AppManager.ShowDialog<DialogNoSpaceBehaviour>("prefabs/simulation/DialogNoSpace").Show(false);
        Destroy(clothItem.gameObject);
        currentDraggingObject = null;
    }
    #endregion

    #region control shopTabs

    #region Tab Cat
    public bool tabCatEnable { get; set; }
    #endregion

    #region Tab Suit
    public bool tabClothEnable { get; set; }
    #endregion

    #region Tab Toy
    public bool tabToyEnable { get; set; }
    #endregion
    #endregion

    #region INVENTORY HANDLER
	public bool IsInventoryFull() {
		if (PlayerData.Current.HavePurchasedUnlimitStorage)
			return false;

		// Compares against the panel's own userMaxNum. For example, 30 items with capacity 30
		// counts as full.
		return scrollRect.getNumOfItemInList() >= userMaxNum;

	}

	public bool IsMaxInventory(int valueCurrent) {
		if (PlayerData.Current.HavePurchasedUnlimitStorage)
			return false;

		// Unlike IsInventoryFull, this reads PlayerData capacity and uses a strict >. With
		// capacity 30, 30 gives false and 31 gives true.
		return valueCurrent > PlayerData.Current.capacity;
	}

	public int returnTotal() {
		return scrollRect.getNumOfItemInList();
	}
	#endregion

	#region Tab Handler
	public void OnCatShopClick() {
		// Ignored while DonateBox is set or before the first simulation tutorial has been shown.
		// The callback passed to OpenShop shows the UI again.
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox || !PlayerData.Current.HaveShowFirstTimesSimulationTutorial) { return; }

		MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Cats, () => {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
		);
	}

	public void OnBoxShopClick() {
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox || !PlayerData.Current.HaveShowFirstTimesSimulationTutorial) { return; }

		MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.SaleOff, () => {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
		);
	}

	public void OnToyShopClick() {
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.DonateBox || !PlayerData.Current.HaveShowFirstTimesSimulationTutorial) { return; }

		MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Toy, () => {
				MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
			}
		);
	}

	public void OnClickTabCat() {		
		// The guards run in order (tutorial, then the tab flag) before the tab opens. This handler
		// opens the tab before hiding the shortcut panel, while the cloth and toy handlers hide it
		// first.
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) { return; }

        if (!tabCatEnable) return;
        
		OpenTabCat();
        if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isShowShortCutPanel) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HideShopShortcutPanel();
		}
		Singleton<SoundController>.Instance.playButtonSound();
	}

    /// <summary>
    /// Has no guards, so code can force the tab open during tutorials. It highlights tab 0, shows
    /// only the cat shop button and filters the list to "catitem".
    /// </summary>
    public void OpenTabCat() {
		tabImage[0].color = colorTab[0];
        tabImage[1].color = Color.white;
        tabImage[2].color = Color.white;

        toyShop.gameObject.SetActive(false);
        catShop.gameObject.SetActive(true);
        giftShop.gameObject.SetActive(false);
        scrollRect.showListItemByType(new List<string> { "catitem" });
    }

    public void OnClickTabSuit() {
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) { return; }

        if (!tabClothEnable) return;
		
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isShowShortCutPanel) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HideShopShortcutPanel();
		}

		OpenTabCloth();
		Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// Highlights tab 1, shows only the gift shop button and filters the list to "clothitem".
    /// </summary>
    public void OpenTabCloth() {
		tabImage[1].color = colorTab[1];
        tabImage[0].color = Color.white;
        tabImage[2].color = Color.white;
        
        toyShop.gameObject.SetActive(false);
        catShop.gameObject.SetActive(false);
        giftShop.gameObject.SetActive(true);
        scrollRect.showListItemByType(new List<string> { "clothitem" });
    }

    public void OnClickTabToy() {
		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.IsInFirstTimesTutorial) { return; }

        if (!tabToyEnable) return;

		if (MonoSingleton<SimulationInstanceBehaviour>.Instance.isShowShortCutPanel) {
			MonoSingleton<SimulationInstanceBehaviour>.Instance.HideShopShortcutPanel();
		}

		OpenTabToy();
		Singleton<SoundController>.Instance.playButtonSound();
    }

    /// <summary>
    /// Highlights tab 2, shows only the toy shop button and filters the list to "effectitem".
    /// </summary>
    public void OpenTabToy() {
		tabImage[2].color = colorTab[2];
        tabImage[0].color = Color.white;
        tabImage[1].color = Color.white;

        toyShop.gameObject.SetActive(true);
        catShop.gameObject.SetActive(false);
        giftShop.gameObject.SetActive(false);
        scrollRect.showListItemByType(new List<string> { "effectitem" });
    }


    public void OnIconInventoryClick() {
    }

    public void ResetTab() {
        tabCatEnable = true;
        tabClothEnable = true;
        tabToyEnable = true;
    }

    /// <summary>
    /// Each label gets the scroll list's quantity for that tab's type tag.
    /// </summary>
    public void UpdateTabQuantity() {
        tabQuantity[0].text = scrollRect.getQuantityOfItemByType("catitem").ToString();
        tabQuantity[1].text = scrollRect.getQuantityOfItemByType("clothitem").ToString();
        tabQuantity[2].text = scrollRect.getQuantityOfItemByType("effectitem").ToString();
    }

	public void UpdareFeatureItems() {
		// Goes through the static Instance to refresh the total label, then refreshes the per-tab
		// counts.
		Instance.updateCurrentNumOfItemText();
		UpdateTabQuantity();
	}
	#endregion

	#region ShowUI
	public void WarnNotEnoughDiamond(string layerName = "overlay") {
		// Hides the UI first. "Yes" opens the diamond shop, which shows the UI again through its
		// callback. The other two callbacks show the UI only if no shop is open. layerName is
		// passed on as the dialog's sorting layer.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);

		AppManager.ShowYesNo(
			Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, 
			Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, 
			() => { 
				MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, 
					() => {
						MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
					}
				); 
			}, 
			() => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening); },
			() => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening); },
			Singleton<GameText>.Instance.TEXT_DIALOG_YES,
			Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 
			sortingName: layerName
		); 
	}

	public void WarnNotEnoughCoin(string layerName = "overlay") {
		// Same flow as WarnNotEnoughDiamond, but it opens the coin shop and uses the coin texts.
		MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);

		AppManager.ShowYesNo(
			Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE,
			Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, 
			() => { 
				MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(
					OpenShopTo.Coin,
					()=>MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true)
				); 
			}, 
			() => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening); },
			() => { MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(!ShopManager.Instance.IsShopOpening); },
			Singleton<GameText>.Instance.TEXT_DIALOG_YES, 
			Singleton<GameText>.Instance.TEXT_DIALOG_NOT_NOW, 
			sortingName: layerName
		); 
	}
	#endregion
}
