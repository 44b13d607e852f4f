/*
 * Sells a Halloween in-app pack. Init shows the localized price and texts, builds the list of
 * three bonus clothing items, and publishes the dialog through the static Instance. The buy
 * handler stores the close action and starts the store purchase. AddBonusItem grants each listed
 * item to the clothing panel, flags it as new, then hides the dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogHalloweenPackBehaviour : Dialog
{

    public Text Title;
    public Text StickerText;
    public Text BonusText;
    public Text BuyText;

    private List<BonusItem> _bonusItems;
    
    public static DialogHalloweenPackBehaviour Instance;

    protected override void Init()
    {
        base.Init();

        // The price label comes from entry 3 of IAPController.localizedPrice and is read once
        // here.
        BuyText.text = MonoSingleton<IAPController>.Instance.localizedPrice[3];

        _bonusItems = new List<BonusItem>();
        _bonusItems.Add(new BonusItem("witch", "Head"));
        _bonusItems.Add(new BonusItem("witch", "Wings"));
        _bonusItems.Add(new BonusItem("pumpkinhead", "Face"));

        // Set on each Init, so it always points at the most recently initialised dialog.
        Instance = this;

        ReloadLanguage();
    }

    public void AddBonusItem()
    {
        // The list only exists after Init; before that nothing is granted and the dialog stays
        // open.
        if (_bonusItems == null)
        {
            return;
        }

        foreach (var item in _bonusItems)
        {
            // These calls take Type before ID, while the BonusItem constructor takes id first. For
            // example, ("witch", "Head") is passed as type "Head" and ID "witch".
            PanelItemBehaviour.Instance.returnClothToPanel(item.Type, item.ID, false);
            GameModel.addListClothNotice(item.Type, item.ID);
        }

        Hide();
    }

    public void OnBtnBuyClick()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        // Kept for the Hide that AddBonusItem ends with once the store is paid.
        mAction = () =>
        {
            destroy();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        };
        MonoSingleton<IAPController>.Instance.PurchaseHalloweenPack();
    }


    public override void OnTouchCloseButton()
    {
        hideWithAction(() =>
        {
            destroy();
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        });
        Singleton<SoundController>.Instance.playButtonSound();
    }

    private void ReloadLanguage()
    {
        this.Title.text = Singleton<GameText>.Instance.TEXT_IAP_HALLOWEEN_PACK_2;
        // Fills the pack template with 20, then swaps the word "iMessage" for "Halloween" in the
        // resulting text.
        this.StickerText.text = string.Format(Singleton<GameText>.Instance.TEXT_IAP_HALLOWEEN_PACK_1, 20);
        this.StickerText.text = this.StickerText.text.Replace("iMessage", "Halloween");
        this.BonusText.text = Singleton<GameText>.Instance.TEXT_IAP_HALLOWEEN_PACK_3;
    }

    private struct BonusItem
    {
        public string ID;
        public string Type;
        public BonusItem(string id, string type)
        {
            ID = id;
            Type = type;
        }
    }

}
