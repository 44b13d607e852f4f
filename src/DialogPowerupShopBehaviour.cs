/*
 * Shows a shop dialog for one power-up kind. Load fills the title, description, three quantity and
 * price tiers and the image from the shop config entry and localized strings, and stores the
 * power-up and its entry. Each buy button then passes its tier's price and quantity to
 * buttonClick. With enough diamonds the purchase charges them, logs analytics, raises the matching
 * PlayerData counter, runs onSuccess once, saves and closes. Otherwise this dialog is disabled and
 * a prompt offers the diamond shop. Load must run before any buy button, because buttonClick reads
 * what Load stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;

public class DialogPowerupShopBehaviour : Dialog
{
    public Text title;
    public Text desc;
    public Text[] number;
    public Text[] itemDesc;
    public Text[] price;
    public Image image;
    public Sprite[] sprites;
    /// <summary>
    /// Runs once after a successful purchase and is then cleared, so a second purchase in the same
    /// dialog does not run it again.
    /// </summary>
    public System.Action onSuccess;


    private PowerupShopProp powerupShopProp;
    /// <summary>
    /// The power-up set by Load; buttonClick uses it to pick the analytics name and the PlayerData
    /// counter to raise.
    /// </summary>
    private PowerUp id;


    protected override void Init()
    {
        base.Init();
        title.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        desc.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        for (int i = 0; i < itemDesc.Length; i++)
        {
            itemDesc[i].font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        }

        // The child reached by the index path 4, 2, 3, 0 under this transform gets the shared font
        // and the best-choice label.
        var temp = AppManager.SafeGetChildComponent<Text>(transform, 4, 2, 3, 0);
        temp.font = Singleton<FontManager>.Instance.GetFont(FontType.ChaleOne);
        temp.text = Singleton<GameText>.Instance.POWER_UP_SHOP_BEST_CHOICE;

    }

    public void Load(PowerUp powerup)
    {
        id = powerup;
        // Power-up values are used one-based: value 1 reads config entry 0, and the same value
        // minus one picks the localized part and the sprite below, so a value of 0 would index -1.
        var prop = GameModel.Instance.powerUpShopConfig[(int)powerup - 1];
        // The localized value holds one '|'-separated part per power-up; for example, power-up
        // value 2 takes the second part.
        title.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[(int)id - 1]);
        desc.text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_1").Split('|')[(int)id - 1]);

        number[0].text = prop.Num1.ToString();
        number[1].text = prop.Num2.ToString();
        number[2].text = prop.Num3.ToString();

        // The first tier's description reuses the power-up's title part, while the other two tiers
        // use fixed keys that are the same for every power-up.
        itemDesc[0].text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_TITLE").Split('|')[(int)id - 1]);
        itemDesc[1].text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_2"));
        itemDesc[2].text = Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("SHOP_POWER_UP_DESC_3"));

        price[0].text = prop.Price1.ToString();
        price[1].text = prop.Price2.ToString();
        price[2].text = prop.Price3.ToString();

        image.sprite = sprites[(int)powerup - 1];
        // Stored last, so the buy buttons read this power-up's tiers.
        powerupShopProp = prop;

    }

    public override void OnTouchCloseButton()
    {

        // After the hide animation the dialog is destroyed. Without an end action the overlay and
        // resource HUD are turned off here. Touch on power-ups and on the board is re-enabled in
        // both cases.
        hideWithAction(() => {
            destroy();

            if (mEndAction != null)
                mEndAction();
            else
            {
                MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
            }
            PowerUpManager.Instance.enableTouchPowerUp();
            BoardBehaviours.Instance.enableBoardTouch();
        });
    }
    /// <summary>
    /// Shared by the three buy buttons: price is the diamond cost, and quatity is the count added
    /// to the current power-up's stock.
    /// </summary>
    private void buttonClick(int price, int quatity)
    {
        // The analytics name for the power-up; it stays NONE for any power-up not listed.
        string namePu = "NONE";
        switch (id)
        {
            case PowerUp.CatAngel:
                namePu = "CAT_ANGEL";
                break;
            case PowerUp.CatPow:
                namePu = "CAT_PAW";
                break;
            case PowerUp.CatRun:
                namePu = "CAT_GALLOP";
                break;
        }
        
        // A balance equal to the price is enough and leaves zero diamonds.
        if (PlayerData.Current.diamond >= price)
        {
            PlayerData.Current.diamond -= price;
            Singleton<AnalyticManager>.Instance.SetDiamondUseEvent(price, PlayerData.Current.diamond, "POWER_UPS", "NONE", namePu);

            MonoSingleton<GameInstanceBehaviour>.Instance.updateDiamond();
            // Each power-up kind raises its own stock counter in PlayerData.
            switch (id)
            {

                case PowerUp.CatAngel:
                    PlayerData.Current.powerupdestroy += quatity;
                    break;
                case PowerUp.CatPow:
                    PlayerData.Current.powerupbreak += quatity;
                    break;
                case PowerUp.CatRun:
                    PlayerData.Current.powerupclear += quatity;
                    break;
            }

            if (onSuccess != null)
            {
                onSuccess();
                onSuccess = null;
            }

            // Saved after the diamond and stock changes and after onSuccess has run, so all of
            // them are written before the dialog closes.
            PlayerData.Save();

            OnTouchCloseButton();

        }
        else
        {
            // Runs when the player declines the diamond shop. It destroys this dialog and restores
            // the overlay, HUD and touch, the same as the close path with no end action.
            System.Action tryHide = () =>
            {
                destroy();
                MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                MonoSingleton<GameInstanceBehaviour>.Instance.resourceHUD.SetActive(false);
                PowerUpManager.Instance.enableTouchPowerUp();
                BoardBehaviours.Instance.enableBoardTouch();
            };

            // This dialog stays on screen but disabled while the yes/no prompt is open; enable is
            // passed as the prompt's last callback.
            disable();
            AppManager.ShowYesNo(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, () => {
                // Yes opens the diamond shop and records this power-up as the source of any
                // purchase.
                AppManager.ShowDialog("prefabs/simulation/DialogDiamondShop");
                IAPController.SetIAPSource("POWER_UPS", namePu);
            }, tryHide, enable);

        }

        // The button sound plays on both the purchase path and the not-enough-diamonds path.
        Singleton<SoundController>.Instance.playButtonSound();
    }
    public void OnBuy1ButtonClick()
    {
        buttonClick(powerupShopProp.Price1, powerupShopProp.Num1);
    }
    public void OnBuy2ButtonClick()
    {
        buttonClick(powerupShopProp.Price2, powerupShopProp.Num2);
    }
    public void OnBuy3ButtonClick()
    {
        buttonClick(powerupShopProp.Price3, powerupShopProp.Num3);
    }
}
