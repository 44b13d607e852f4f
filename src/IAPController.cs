using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the three diamond packs and the cash offers through the store. Nothing is granted until
/// the store reports the purchase as paid; a purchase that fails gives the buy buttons back, and a
/// cash offer that fails shows the offer-not-available alert.
/// </summary>
public class IAPController : MonoSingleton<IAPController>, IStoreListener
{
	// Small, medium and big pack, in the order of GameModel.diamondIAPList.
	public static readonly string[] DIAMOND_PACK_IDS = { "diamond_pack_small", "diamond_pack_medium", "diamond_pack_big" };
	// The cash products an offer string may name as its price. The first one follows the packs,
	// so its price is localizedPrice[3], the price the pack offer dialog shows. An offer string
	// ends its price field at the first '_', so these ids have none.
	public static readonly string[] OFFER_IDS = { "specialpack", "specialoffer1", "specialoffer2", "specialoffer3" };

	private static string mIAPSource = "NONE";
	private static string mPowerUpName = "NONE";

	// Store prices in the order of DIAMOND_PACK_IDS then OFFER_IDS; empty until the store is ready.
	public List<string> localizedPrice = new List<string>();
	public Dictionary<string, string> localizedPriceWithID = new Dictionary<string, string>();

	private IStoreController mStoreController;

	// The cash offer being bought, kept until the store answers.
	private string mOfferName;
	private List<string> mOfferItems;
	private DialogDDNAOffer mOfferDialog;

	/// <summary>
	/// Tags the next purchases with where the diamond shop was opened from, for analytics.
	/// </summary>
	public static void SetIAPSource(string source, string powerUpName = "NONE")
	{
		mIAPSource = source;
		mPowerUpName = powerUpName;
	}

	public static string GetIAPSource()
	{
		return mIAPSource;
	}

	protected override void Awake()
	{
		base.Awake();
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string id in DIAMOND_PACK_IDS)
		{
			builder.AddProduct(id, ProductType.Consumable);
		}
		foreach (string id in OFFER_IDS)
		{
			builder.AddProduct(id, ProductType.Consumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	#region Store listener
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		mStoreController = controller;
		localizedPrice.Clear();
		localizedPriceWithID.Clear();
		List<string> ids = new List<string>(DIAMOND_PACK_IDS);
		ids.AddRange(OFFER_IDS);
		foreach (string id in ids)
		{
			Product product = controller.products.WithID(id);
			string price = product != null ? product.metadata.localizedPriceString : string.Empty;
			localizedPrice.Add(price);
			localizedPriceWithID[id] = price;
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogWarning("IAP: the store could not start: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Product product = e.purchasedProduct;
		string id = product.definition.id;
		int cents = (int)(product.metadata.localizedPrice * 100);
		int pack = Array.IndexOf(DIAMOND_PACK_IDS, id);

		if (pack >= 0)
		{
			int diamonds = GameModel.Instance.diamondIAPList[pack];
			PlayerData.Current.diamond += diamonds;
			PlayerData.Save();
			UpdateCoinAndDiamond();

			Singleton<AnalyticManager>.Instance.SetTransaction(id, diamonds, product.metadata.isoCurrencyCode, cents, product.transactionID, product.receipt);
			Singleton<AnalyticManager>.Instance.SetInAppPurchasedEvent(id, PlayerData.Current.Level, mIAPSource, GameUtils.GetLastGarden(), mPowerUpName);
			EndPackPurchase(true);
		}
		else if (IsOfferID(id) && mOfferDialog != null)
		{
			Singleton<AnalyticManager>.Instance.SetTransaction(mOfferName, CountOfferItem(mOfferItems, "DIAMOND"), product.metadata.isoCurrencyCode, cents, product.transactionID, product.receipt);
			AddSpecialOfferItems(mOfferItems, mOfferDialog);
			Singleton<AnalyticManager>.Instance.SetBuyOfferEvents(PlayerData.Current.Level, PlayerData.Current.diamond, PlayerData.Current.coin, mOfferName, PlayerData.Current.coin, PlayerData.Current.diamond);
			Singleton<AnalyticManager>.Instance.SetOfferConversionEvents(mOfferName);
			ClearOffer();
		}
		else if (id == OFFER_IDS[0] && DialogHalloweenPackBehaviour.Instance != null)
		{
			Singleton<AnalyticManager>.Instance.SetTransaction(id, 0, product.metadata.isoCurrencyCode, cents, product.transactionID, product.receipt);
			DialogHalloweenPackBehaviour.Instance.AddBonusItem();
			PlayerData.Save();
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		string id = product != null ? product.definition.id : string.Empty;
		Debug.Log("IAP: purchase of " + id + " failed: " + failureReason);
		PurchaseFailed(id);
	}
	#endregion

	#region Diamond packs
	public void purchaseSmallDiamondPack()
	{
		BuyProduct(DIAMOND_PACK_IDS[0]);
	}

	public void purchaseMediumDiamondPack()
	{
		BuyProduct(DIAMOND_PACK_IDS[1]);
	}

	public void purchaseBigDiamondPack()
	{
		BuyProduct(DIAMOND_PACK_IDS[2]);
	}
	#endregion

	#region Offers
	public bool IsOfferID(string id)
	{
		return Array.IndexOf(OFFER_IDS, id) >= 0;
	}

	/// <summary>
	/// Buys a cash offer; its items are granted only when the store reports it paid.
	/// </summary>
	public void PurchaseSpecialOffer(string productId, string offerName, List<string> items, DialogDDNAOffer dialog)
	{
		mOfferName = offerName;
		mOfferItems = items;
		mOfferDialog = dialog;
		SetIAPSource("PURCHASE_OFFER", "NONE");
		BuyProduct(productId);
	}

	/// <summary>
	/// The Halloween pack's buy: the product whose price the pack shows; paid, the pack's open dialog
	/// grants its bonus items.
	/// </summary>
	public void PurchaseHalloweenPack()
	{
		ClearOffer();
		BuyProduct(OFFER_IDS[0]);
	}

	/// <summary>
	/// Grants an offer's items once it is paid for (the caller has taken coins or diamonds, or the
	/// store has been paid), marks the offer bought and closes its dialog with the thank-you.
	/// Each item is "TYPE/amount", like the price field: COIN, DIAMOND, FISH, or the power-ups
	/// BREAK, CLEAR and DESTROY. Example: "DIAMOND/50".
	/// </summary>
	public void AddSpecialOfferItems(List<string> items, DialogDDNAOffer dialog)
	{
		foreach (string item in items)
		{
			AddOfferItem(item);
		}
		PlayerData.Save();
		UpdateCoinAndDiamond();

		dialog.Offer.IsBought = true;
		dialog.CloseAfterBuy();
		// A bought timed offer is saved as bought, so its button stays hidden on later runs.
		if (GameConsts.TimeOffer == dialog.Offer)
		{
			GameUtils.SaveOffer(dialog.Offer, "TimeOffer");
		}
	}

	private void AddOfferItem(string item)
	{
		string[] data = item.Split(new char[] { '/' });
		int amount = data.Length > 1 ? int.Parse(data[1]) : 1;
		switch (data[0])
		{
			case "COIN":
				PlayerData.Current.coin += amount;
				EventDispatcher.Instance.PostEvent(EventID.OnEarnCoins, amount);
				break;
			case "DIAMOND":
				PlayerData.Current.diamond += amount;
				break;
			case "FISH":
				PlayerData.Current.fish += amount;
				// The garden's bowl keeps the count that its next drag saves, so it is given the fish too.
				if (SimulationInstanceBehaviour.Instance != null)
				{
					SimulationInstanceBehaviour.Instance.foodBowl.UpdateFoodNumber(PlayerData.Current.fish);
				}
				break;
			case "BREAK":
				PlayerData.Current.powerupbreak += amount;
				break;
			case "CLEAR":
				PlayerData.Current.powerupclear += amount;
				break;
			case "DESTROY":
				PlayerData.Current.powerupdestroy += amount;
				break;
			default:
				Debug.LogWarning("IAP: unknown offer item " + item);
				break;
		}
	}

	private static int CountOfferItem(List<string> items, string type)
	{
		int count = 0;
		foreach (string item in items)
		{
			string[] data = item.Split(new char[] { '/' });
			if (data[0] == type && data.Length > 1)
			{
				count += int.Parse(data[1]);
			}
		}
		return count;
	}

	private void ClearOffer()
	{
		mOfferName = null;
		mOfferItems = null;
		mOfferDialog = null;
	}
	#endregion

	private void BuyProduct(string id)
	{
		if (mStoreController == null)
		{
			Debug.Log("IAP: the store is not ready, " + id + " is not bought");
			PurchaseFailed(id);
			return;
		}
		mStoreController.InitiatePurchase(id);
	}

	/// <summary>
	/// Nothing was granted: a pack gives the shop's buttons back, an offer shows that it is not
	/// available.
	/// </summary>
	private void PurchaseFailed(string id)
	{
		if (IsOfferID(id) && mOfferDialog != null)
		{
			DialogDDNAOffer dialog = mOfferDialog;
			ClearOffer();
			dialog.ShowOfferNotAvailable();
		}
		else
		{
			EndPackPurchase(false);
		}
	}

	private void EndPackPurchase(bool paid)
	{
		if (DialogDiamondShopBehaviour.Instance != null)
		{
			DialogDiamondShopBehaviour.Instance.enableAllButton();
			if (paid)
			{
				DialogDiamondShopBehaviour.Instance.ShowDiamondFlyEffect();
			}
		}
		if (MoreDiamonds.Instance != null)
		{
			MoreDiamonds.Instance.CompleteAction();
			if (paid)
			{
				MoreDiamonds.Instance.ShowDiamondFlyEffect();
			}
		}
	}

	private void UpdateCoinAndDiamond()
	{
		if (GameUtils.IsInSimulationScene())
		{
			MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
		}
		else if (GameUtils.IsInMatch3Scene())
		{
			MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
		}
	}
}
