/*
 * Runs a shop panel for one power-up type, offering three packs priced in diamonds. OnEnable fills
 * in the localized title and description and shows each pack's quantity and price. Each buy button
 * checks the player's diamonds against its pack price. If they fall short, it warns and points to
 * the diamond shop. Otherwise it deducts the price, adds the pack quantity to the matching
 * power-up counter, logs the spend, plays a fly-out icon, refreshes the HUD and saves.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;


public class PowerUpShop : MonoBehaviour
{
	[Header ("Config")]
	public Text UILableShop;
	public Text UIDescription;

	[Space]
	public TypeOfPowerUps PowerUps;

	[Header ("Normal")]
	public Text UIPrice_Normal;
	public Image UIIconSale_Normal;
	[Range (0, 100)]public float SalePriceNormal;
	public float OriginPrice_Normal;
	public Text UIValue_Normal;
	public int ValueToAdd_SaleNormal = 1;

	[Header ("Sale_A")]
	public Text UIPrice_Sale_A;
	public Image UIIconSale_A;
	[Range (0, 100)]public float SalePriceSale_A;
	public float OriginPrice_A;
	public int ValueToAdd_SaleA = 1;
	public Text UIValue_Sale_A;
	public Text UILabelSalePercent_A;

	[Header ("Sale_B")]
	public Text UIPRice_Sale_B;
	public Image UIIconSale_B;
	[Range (0, 100)]public float SalePriceSale_B;
	public float OriginPrice_B;
	public int ValueToAdd_SaleB = 1;
	public Text UIValue_Sale_B;
	public Text UILabelSalePercent_B;

	void OnEnable()
	{
		// Each localized string holds '|'-separated entries: index 0 is angel, 1 is paw and 2 is
		// gallop. A type that matches no case leaves the title and description unchanged.
		switch (PowerUps) {
		case TypeOfPowerUps.CatAngle:
			UILableShop.text = Singleton<GameText>.Instance.FixText (LanguageManager.Instance.GetTextValue ("SHOP_POWER_UP_TITLE").Split ('|') [0]);
			UIDescription.text = Singleton<GameText>.Instance.FixText (LanguageManager.Instance.GetTextValue ("SHOP_POWER_UP_DESC_1").Split ('|') [0]);
			break;
		case TypeOfPowerUps.CatGallob:
			UILableShop.text = Singleton<GameText>.Instance.FixText (LanguageManager.Instance.GetTextValue ("SHOP_POWER_UP_TITLE").Split ('|') [2]);
			UIDescription.text = Singleton<GameText>.Instance.FixText (LanguageManager.Instance.GetTextValue ("SHOP_POWER_UP_DESC_1").Split ('|') [2]);
			break;
		case TypeOfPowerUps.CatPaw:
			UILableShop.text = Singleton<GameText>.Instance.FixText (LanguageManager.Instance.GetTextValue ("SHOP_POWER_UP_TITLE").Split ('|') [1]);
			UIDescription.text = Singleton<GameText>.Instance.FixText (LanguageManager.Instance.GetTextValue ("SHOP_POWER_UP_DESC_1").Split ('|') [1]);
			break;
		}
		// Quantities are shown with an x prefix, so 3 becomes "x3".
		UIValue_Normal.text =  string.Format("x{0}",ValueToAdd_SaleNormal);
		UIValue_Sale_A.text =  string.Format("x{0}",ValueToAdd_SaleA);
		UIValue_Sale_B.text =  string.Format("x{0}",ValueToAdd_SaleB);
		UILabelSalePercent_A.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_2"));
		UILabelSalePercent_B.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_3"));
		// Prices are shown with the float's default ToString, so a price of 10 appears as "10".
		UIPrice_Sale_A.text = OriginPrice_A.ToString ();
		UIPRice_Sale_B.text = OriginPrice_B.ToString ();
		UIPrice_Normal.text = OriginPrice_Normal.ToString ();
	}

	/// <summary>
	/// The smaller, medium and bigger buttons use the Normal, A and B packs. Having exactly the
	/// price in diamonds is enough. The price is cast to int for the deduction, which drops any
	/// fraction.
	/// </summary>
	public void DoBuySmaller()
	{
        Singleton<SoundController>.Instance.playButtonSound();
        if (PlayerData.Current.diamond < OriginPrice_Normal)
		{
			ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
			return;
		}
		OnBuySuccess ((int)OriginPrice_Normal,ValueToAdd_SaleNormal,UIIconSale_Normal);
	}

	public void DoBuyMedium()
	{
        Singleton<SoundController>.Instance.playButtonSound();
         if (PlayerData.Current.diamond < OriginPrice_A)
		{
			ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
			return;
		}
		OnBuySuccess ((int)OriginPrice_A,ValueToAdd_SaleA,UIIconSale_A);
	}

	public void DoBuyBigger()
	{
        Singleton<SoundController>.Instance.playButtonSound();
        if (PlayerData.Current.diamond < OriginPrice_B)
		{
			ShopManager.Instance.WarnNotEnoughDiamond("top", OpenShopTo.Match3Diamonds);
			return;
		}
		OnBuySuccess ((int)OriginPrice_B,ValueToAdd_SaleB,UIIconSale_B);
	}

	/// <summary>
	/// The deduction happens first, so the analytics event logs the balance after the purchase.
	/// CatAngle adds to powerupdestroy, CatPaw to powerupbreak and CatGallob to powerupclear.
	/// </summary>
	private void OnBuySuccess(int price,int valueAdd, Image icon)
	{
		PlayerData.Current.diamond -= price;
		switch (PowerUps)
		{
			case TypeOfPowerUps.CatAngle:
                Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price, PlayerData.Current.diamond, "POWER_UPS", "NONE", "CAT_ANGEL");
                PlayerData.Current.powerupdestroy += valueAdd;
				break;
			case TypeOfPowerUps.CatPaw:
                Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price, PlayerData.Current.diamond, "POWER_UPS", "NONE", "CAT_PAW");
                PlayerData.Current.powerupbreak += valueAdd;
				break;
			case TypeOfPowerUps.CatGallob:
                Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price, PlayerData.Current.diamond, "POWER_UPS", "NONE", "CAT_GALLOP");
                PlayerData.Current.powerupclear += valueAdd;
				break;
		}
		// The fly-out starts at the bought pack's icon position and rotation, but it shows the
		// Normal pack's sprite. The HUD refresh and the save follow.
		MonoSingleton<GameInstanceBehaviour>.Instance.DoItemFadeFly (icon.transform.position,UIIconSale_Normal.sprite,Vector3.one*1.5f, icon.transform.localEulerAngles, 1.5f, FlyAndFade.Direction.Up, 2);
		MonoSingleton<GameInstanceBehaviour>.Instance.UpdateQuality ();
		MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond (true);
		PlayerData.Save ();
	}
}
