/*
 * Shows one cloth item in the shop: its price or unlock level, an owned label, a "new" notice and
 * a selection highlight. Init must run first; it stores the ClothShopItem and the panel, fills the
 * labels and wires the button to OnClick. Ownership comes from the item's own flag or from
 * matching its ID against the dressing room's old cloth for that slot. The price is red when the
 * player's gold or diamonds fall short. A click can report a try-on analytic, asks the panel to
 * show and select the slot, and records the item as checked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class ClothShopSlot : MonoBehaviour {

	public Image image;	// cost image
	public Text cost;
	public Text level;
	public GameObject icon;
	public GameObject notice;
	public Image selectedImg;
	public Text owned;

	public const string CURRENCY_GOLD = "gold";
    public const string CURRENCY_DIAMOND= "diamond";

	[HideInInspector]
	public ClothShopItem mChild;	// reference to clothShopItem object

	public Button button;
	
	private ClothShopPanelLoader shopPanel;


	//*********************************** Functions ***********************************//

    public bool IsOwned()
    {
        // Owned if the item is flagged owned, or if it matches the dressing room's old cloth for
        // its slot: Face uses index 0, Head 1, Wings 2 and Neck 3. Other types rely only on
        // mChild.IsOwned.
        bool flag = false;
        if (Singleton<DressingRoomBehaviour>.Instance.GetOldCloth() != null)
        {
            switch (mChild.mType)
            {
                case "Face":
                    flag = Singleton<DressingRoomBehaviour>.Instance.GetOldCloth()[0].value == mChild.mID;
                    break;
                case "Head":
                    flag = Singleton<DressingRoomBehaviour>.Instance.GetOldCloth()[1].value == mChild.mID;
                    break;
                case "Neck":
                    flag = Singleton<DressingRoomBehaviour>.Instance.GetOldCloth()[3].value == mChild.mID;
                    break;
                case "Wings":
                    flag = Singleton<DressingRoomBehaviour>.Instance.GetOldCloth()[2].value == mChild.mID;
                    break;
            }

        }
        return mChild.IsOwned || flag;
    }

    /// <summary>
    /// isWearing forces the owned display. Otherwise the cost text is restored and UpdatePrice
    /// picks between price and level.
    /// </summary>
    public void UpdateOwned(bool isWearing = false)
    {
        if (IsOwned() || isWearing)
        {
            cost.text = string.Empty;
            owned.text = Singleton<GameText>.Instance.TEXT_DRESSING_ROOM_OWNED;
            owned.gameObject.SetActive(true);
            image.enabled = false;
            level.gameObject.SetActive(false);
        }
        else
        {
            cost.text = mChild.mCost.ToString();
            owned.gameObject.SetActive(false);
            image.enabled = true;
            UpdatePrice();
        }
    }

	/// <summary>
	/// For example, at player level 5 with mUnlockLevel 8, the price is hidden and the "Lv.8" label
	/// shows. At level 8 or above the price shows, in red if the balance is below the cost.
	/// </summary>
	private void UpdatePrice()
	{
		if( PlayerData.Current.Level >= mChild.mUnlockLevel )
		{
			image.gameObject.SetActive( true );
			cost.gameObject.SetActive( true );
			level.gameObject.SetActive( false );

			if( mChild.mCurrency == CURRENCY_GOLD )
			{
				if( PlayerData.Current.coin < mChild.mCost )
				{
					cost.color = Color.red;
				}
				else
				{
					cost.color = Color.white;
				}
			}
			else 		// diamond currency
			{
				if( PlayerData.Current.diamond < mChild.mCost )
				{
					cost.color = Color.red;
				}
				else
				{
					cost.color = Color.white;
				}
			}

		}
		else
		{
			image.gameObject.SetActive( false );
			cost.gameObject.SetActive( false );
			level.gameObject.SetActive( true );
		}
	}

	public void Init( ClothShopItem item, GameObject clothImage = null, ClothShopPanelLoader shopPanel = null )
	{
		mChild = item;
		this.shopPanel = shopPanel;

		cost.text = item.mCost.ToString();
		level.text = "Lv." + item.mUnlockLevel;
		UpdatePrice();
		UpdateOwned();

		if( clothImage != null )
		{
			clothImage.transform.SetParent( icon.transform );
			clothImage.transform.localPosition = Vector3.zero;
			clothImage.transform.localScale = Vector3.one;
		}

		notice.SetActive( false );

		// The notice shows only for unlocked items whose type+ID key, such as "Head" followed by
		// the ID, is not yet in listShopItemChecked.
		if( item.mUnlockLevel <= PlayerData.Current.Level )	// user wasnt check the cloth
		{
			if( !PlayerData.Current.listShopItemChecked.Contains( item.mType + item.mID ) )
			{
				notice.SetActive( true );
			}
		}

		button.onClick.AddListener( OnClick );
	}

	/// <summary>
	/// Same colour rule as UpdatePrice, without the unlock-level check.
	/// </summary>
	public void UpdateTextColor()
	{
		if( mChild.mCurrency == CURRENCY_GOLD )
		{
			if( PlayerData.Current.coin < mChild.mCost )
			{
				cost.color = Color.red;
			}
			else
			{
				cost.color = Color.white;
			}
		}
		else 		// diamond currency
		{
			if( PlayerData.Current.diamond < mChild.mCost )
			{
				cost.color = Color.red;
			}
			else
			{
				cost.color = Color.white;
			}
		}
	}
	
	public bool Selected
	{
		get { return selectedImg.enabled; }
		// Writes only when the value changes.
		set
		{
			if( selectedImg.enabled != value )
			{
				selectedImg.enabled = value;
			}
		}
	}

	public void OnClick()
	{
        // Builds a key such as "ShopHead.12". IndexOf returns -1 when the key is absent, and
        // adding 1 gives 0, so the try-on event is sent only for listed IDs.
        StringBuilder stringBuilder = new StringBuilder("Shop").Append(mChild.mType).Append(".").Append(mChild.mID);
        int num = GameModel.Instance.analyticClothesID.IndexOf(stringBuilder.ToString()) + 1;
        if (num != 0)
        {
            Singleton<AnalyticManager>.Instance.SendTryClothes(stringBuilder.ToString());
        }


        shopPanel.ShowItem( this );
		shopPanel.SelectItem( this );

		if( !PlayerData.Current.listShopItemChecked.Contains(mChild.mType + mChild.mID) )
		{
			notice.SetActive( false );
			PlayerData.Current.listShopItemChecked.Add( mChild.mType + mChild.mID );
		}
	}

	/// <summary>
	/// Like OnClick, but calls ShowItems instead of ShowItem and sends no analytics.
	/// </summary>
	public void ShowItem()
	{
		shopPanel.ShowItems( this );
		shopPanel.SelectItem( this );

		if( !PlayerData.Current.listShopItemChecked.Contains(mChild.mType + mChild.mID) )
		{
			notice.SetActive( false );
			PlayerData.Current.listShopItemChecked.Add( mChild.mType + mChild.mID );
		}
	}

}
