/*
 * Shows a promotional offer dialog built from an offer record: its texture becomes the dialog
 * image, and its underscore-separated offer string supplies the price, name, timer colour,
 * duration and item list. SetDialogData must run first, because it fills the private fields that
 * Update, OnTouchBuyButton and BuyOffer read. A purchase goes through the IAP controller for cash
 * or deducts coins or diamonds directly, and on success the items are granted. Every way out hides
 * and destroys the dialog, then restores input for the current scene: board touch and ready state
 * in match-3, or the UI and the offer button in the simulation scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class DialogDDNAOffer : Dialog 
{
    public Image DialogImage;
    public Text AvailTime;
    public Button BuyByCash;
    public Button BuyByCoin;
    public Button BuyByDiamond;
    public Button CloseButton;
    
    /// <summary>
    /// Chosen by SetPrice from the currency prefix of the offer string, then read by BuyOffer to
    /// pick the payment path.
    /// </summary>
    private enum OfferCurrency
    {
        CASH,
        COIN,
        DIAMOND
    }
    
    /// <summary>
    /// The one visible buy button, matching _offerCurrency; it is null until SetPrice matches a
    /// known currency.
    /// </summary>
    private Button _buyButton;
    /// <summary>
    /// For CASH this holds a store product ID, used as a lookup key; for COIN and DIAMOND it holds
    /// the numeric amount as text.
    /// </summary>
    private string _price;
    private string _offerName;
    private string _endDate;
    private string _timeColor;
    /// <summary>
    /// Offer length in hours, since SetDialogData passes it to AddHours; zero or less marks a
    /// one-time offer with no countdown.
    /// </summary>
    private int _duration;
    private List<string> _itemStrings;
    /// <summary>
    /// Filled through ref arguments by GameUtils.formatTimeHHMM on each frame of the countdown.
    /// </summary>
    private string _hours;
    private string _minutes;
    private string _seconds;
    private bool _isFromEngage;
    private bool _isMoreTurnOffer;
    private OfferCurrency _offerCurrency;
    
    public DDNAOffer Offer;

    /// <summary>
    /// Runs only for timed offers and redraws the countdown each frame as HH:MM:SS. It uses the
    /// whole seconds left between Offer.EndDate and the current UTC time.
    /// </summary>
    void Update() 
    {
        if(Offer != null)
        {
            if(_duration > 0)
            {
                GameUtils.formatTimeHHMM( (long)(Offer.EndDate - System.DateTime.UtcNow).TotalSeconds, ref _hours, ref _minutes, ref _seconds , true);
                AvailTime.text = _hours + ":" + _minutes + ":" + _seconds;
            }
        }
    }
    
    /// <summary>
    /// Fills the dialog from the offer and shows the buy button for its currency. Any exception in
    /// these steps, such as a missing image, a bad price key or a malformed offer string, destroys
    /// the dialog instead of showing it half built.
    /// </summary>
    public void SetDialogData(DDNAOffer offer, bool isFromEngage = true, bool isMoreTurnOffer = false)
    {
        try
        {
            _isFromEngage = isFromEngage;
            _isMoreTurnOffer = isMoreTurnOffer;
            
            Offer = offer;

            // Wraps the whole offer texture in a sprite pivoted at its centre, so the dialog shows
            // the full image.
            Sprite sprite = Sprite.Create(Offer.Image, new Rect(0f, 0f, Offer.Image.width, Offer.Image.height), new Vector2(0.5f, 0.5f));
            DialogImage.sprite = sprite;
            ScaleDialog(Offer.Image);

            // SetPrice and DeSerializeOffer each split the same offer string on their own:
            // SetPrice reads field 0, and DeSerializeOffer reads fields 1 onward.
            SetPrice(Offer.OfferString);

            DeSerializeOffer(Offer.OfferString, out _offerName, out _timeColor, out _endDate, out _duration, out _itemStrings);

            if (_duration > 0)
            {
                AvailTime.gameObject.SetActive(true);
                AvailTime.color = GameUtils.ConvertHexToColor(_timeColor);
                // The first child of the timer text is given the same colour, so both labels match
                // the colour from the offer string.
                AvailTime.transform.GetChild(0).GetComponent<Text>().color = AvailTime.color;
            }
            else
            {
                AvailTime.gameObject.SetActive(false);
            }

            // Offers shown from Engage are recorded here. Timed ones get an end time of now plus
            // _duration hours and are saved as "TimeOffer", while one-time ones add their offer
            // string to the used-offer list and save it.
            if (isFromEngage)
            {
                if(_duration > 0)
                {
                    Offer.EndDate = System.DateTime.UtcNow.AddHours(_duration);
                    GameUtils.SaveOffer(Offer, "TimeOffer");
                }
                else
                {
                    GameConsts.UsedLocalOffer.Add(Offer.OfferString);
                    GameUtils.SaveUsedOffer();
                }
            }
        }
        catch
        {
            Destroy(gameObject);
        }
    }

    public bool IsOneTimeOffer()
    {
        return _duration <= 0;
    }

    /// <summary>
    /// Keeps the dialog width and sets its height to match the texture's aspect ratio. For example,
    /// a 1024x512 texture on a 600-wide dialog gives a height of 600 * 512/1024 = 300.
    /// </summary>
    private void ScaleDialog(Texture2D tex)
    {
        RectTransform rt = GetComponent<RectTransform>();
        float height = (float)tex.height / tex.width;
        rt.sizeDelta = new Vector2(rt.rect.width, rt.rect.width * height);
    }

    /// <summary>
    /// Parses an offer string of the form price_name_color_end_duration_count_item1_item2 and so
    /// on. Field 0, the price, is skipped here. For "COIN/500_Pack_color_x_24_2_a_b", the duration
    /// is 24 and the items are "a" and "b". The count in field 5 decides how many fields after it
    /// are read, so a string with fewer fields than that count throws.
    /// </summary>
    public static void DeSerializeOffer(string offer, out string name, out string timeColor, out string endDate, out int duration, out List<string> items)
    {
        string[] offerData = offer.Split(new char[] { '_' });

        name = offerData[1];
        timeColor = offerData[2];
        endDate = offerData[3];
        duration = int.Parse(offerData[4]);

        int itemCount = int.Parse(offerData[5]);
        items = new List<string>();
        for(int i = 0; i < itemCount; i++)
        {
            items.Add(offerData[6 + i]);
        }
    }
    
    /// <summary>
    /// Reads field 0 as "CURRENCY/price", or as a bare price that defaults to CASH. It then shows
    /// only the matching buy button with its label. A currency outside CASH, COIN and DIAMOND
    /// matches no case, so _buyButton and the buttons' visibility stay unchanged.
    /// </summary>
    private void SetPrice(string offer)
    {        
        string[] offerDatas = offer.Split(new char[] { '_' });
        string currency;
        string[] price = offerDatas[0].Split(new char[] { '/' });
        
        if (price.Length > 1)
        {
            currency = price[0];
            _price = price[1];
        }
        else
        {
            currency = "CASH";
            _price = price[0];
        }
        
        switch (currency)
        {
            case "CASH":
                _offerCurrency = OfferCurrency.CASH;
                _buyButton = BuyByCash;
                // Cash prices are shown as the store's localized price string, looked up by
                // product ID; this throws if the ID is not in the dictionary.
                _buyButton.GetComponentInChildren<Text>().text = MonoSingleton<IAPController>.Instance.localizedPriceWithID[_price];
                BuyByCash.gameObject.SetActive(true);
                BuyByCoin.gameObject.SetActive(false);
                BuyByDiamond.gameObject.SetActive(false);
                break;
            
            case "COIN":
                _offerCurrency = OfferCurrency.COIN;
                _buyButton = BuyByCoin;
                _buyButton.GetComponentInChildren<Text>().text = _price;
                BuyByCash.gameObject.SetActive(false);
                BuyByCoin.gameObject.SetActive(true);
                BuyByDiamond.gameObject.SetActive(false);
                break;
            
            case "DIAMOND":
                _offerCurrency = OfferCurrency.DIAMOND;
                _buyButton = BuyByDiamond;
                _buyButton.GetComponentInChildren<Text>().text = _price;
                BuyByCash.gameObject.SetActive(false);
                BuyByCoin.gameObject.SetActive(false);
                BuyByDiamond.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The base handler runs first, then the dialog hides. After it hides, the callback plays the
    /// click sound, destroys the dialog and hands control back to the scene.
    /// </summary>
    public override void OnTouchCloseButton()
    {
        base.OnTouchCloseButton();

        hideWithAction(delegate
        {
            Singleton<SoundController>.Instance.playButtonSound();
            Destroy(gameObject);

            if (GameUtils.IsInMatch3Scene())
            {
                // A more-turns offer returns to the more-turns popup, while other offers re-enable
                // board and power-up touch and restore the ready state.
                if (_isMoreTurnOffer)
                {
                    MonoSingleton<GameInstanceBehaviour>.Instance.showMoreTurnPopUp();
                }
                else
                {
                    BoardBehaviours.Instance.enableBoardTouch();
                    MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                    PowerUpManager.Instance.enableTouchPowerUp(-1);
                    MonoSingleton<GameInstanceBehaviour>.Instance.switchReadyState();
                }
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                // Clearing IsEngaging on the simulation offer button lets it respond again once
                // this dialog is gone.
                MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.GetComponent<OfferButtonBehaviour>().IsEngaging = false;
            }

        });
    }

    /// <summary>
    /// Hides and destroys the dialog after a purchase, then shows a thank-you dialog. Once that
    /// closes, the scene is restored, or in match-3 the more-turns purchase is reported as
    /// successful.
    /// </summary>
    public void CloseAfterBuy()
    {
        hideWithAction(delegate
        {
            Destroy(gameObject);

            AppManager.ShowDialog("prefabs/simulation/DialogThankYou",
                                    null,
                                    delegate
                                    {
										if (GameUtils.IsInMatch3Scene())
										{
											if(_isMoreTurnOffer)
                                            {
                                               BoardBehaviours.Instance.purchaseMoreTurnSuccess();
                                            }
                                            else
                                            {
                                                BoardBehaviours.Instance.enableBoardTouch();
                                                MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                                                PowerUpManager.Instance.enableTouchPowerUp(-1);
                                                MonoSingleton<GameInstanceBehaviour>.Instance.switchReadyState();
                                            }
										}
										else
										{
                                            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                                            MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.GetComponent<OfferButtonBehaviour>().IsEngaging = false;
                                        }
                                    });
        });
    }

    void OnDestroy()
    {
        // Unloading unused assets on destroy lets textures and sprites no longer referenced be
        // freed, such as the sprite created in SetDialogData.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Buys at once when the offer came from Engage, when in match-3, or when its decision point is
    /// local. Otherwise it hands this dialog to AnalyticManager.EngageOffer with the offer's
    /// decision point and does not call BuyOffer here.
    /// </summary>
    public void OnTouchBuyButton()
    {
        if (_isFromEngage || GameUtils.IsInMatch3Scene() || Singleton<AnalyticManager>.Instance.IsLocalOffer(Offer.DecisionPoint))
        {
            BuyOffer();
        }
        else
        {
            Singleton<AnalyticManager>.Instance.EngageOffer(Offer.DecisionPoint, this);
        }
    }

    public void BuyOffer()
    {
        switch (_offerCurrency)
        {
            case OfferCurrency.CASH:

                // The price must be a known offer product ID; if not, the dialog closes with a
                // not-available alert instead of starting a purchase.
                if (MonoSingleton<IAPController>.Instance.IsOfferID(_price))
                {
                    Singleton<SoundController>.Instance.playButtonSound();
                    // Both buttons are disabled before the store purchase starts, so the dialog
                    // cannot be bought twice or closed while the request is pending.
                    _buyButton.interactable = false;
                    CloseButton.interactable = false;
                    MonoSingleton<IAPController>.Instance.PurchaseSpecialOffer(_price, _offerName, _itemStrings, this);
                }
                else
                {
                    ShowOfferNotAvailable();
                }

                break;

            case OfferCurrency.COIN:
                
                int coin = int.Parse(_price);

                // The absolute value of the parsed price is both checked and deducted, so "500"
                // and "-500" each cost 500 coins. int.Parse throws on a non-numeric price.
                if (PlayerData.Current.coin >= Mathf.Abs(coin))
                {
                    PlayerData.Current.coin -= Mathf.Abs(coin);
                    // The player data is saved right after the deduction and before the items are
                    // granted, and only the active scene's coin and diamond display is refreshed.
                    PlayerData.Save();

                    if (GameUtils.IsInSimulationScene())
                    {
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
                    }
                    else if (GameUtils.IsInMatch3Scene())
                    {
                        MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
                    }

                    MonoSingleton<IAPController>.Instance.AddSpecialOfferItems(_itemStrings, this);
                    // The coin and diamond totals sent here are read after the deduction, and the
                    // same pair is passed twice.
                    Singleton<AnalyticManager>.Instance.SetBuyOfferEvents(PlayerData.Current.Level, PlayerData.Current.diamond,
                                                                            PlayerData.Current.coin, _offerName, PlayerData.Current.coin, PlayerData.Current.diamond);
                }
                else
                {
                    // Both buttons are locked while the not-enough-coins alert is open. Choosing
                    // the shop unlocks them when the shop's callback runs, and declining closes
                    // the offer through OnTouchCloseButton.
                    _buyButton.interactable = false;
                    CloseButton.interactable = false;

                    AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE,
                                        Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_COIN_DESC,
                                        delegate ()
                                        {
                                            MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Coin, delegate
                                            {
                                                _buyButton.interactable = true;
                                                CloseButton.interactable = true;
                                            },
                                                                null);
                                        },
                                        delegate ()
                                        {
                                            OnTouchCloseButton();
                                        },
                                        SortName: "overlay");
                }

                break;

            case OfferCurrency.DIAMOND:

                int diamond = int.Parse(_price);

                // Follows the same rules as the coin path: the absolute amount is checked and
                // deducted, the data is saved, the display is refreshed, the items are granted and
                // analytics records the purchase.
                if (PlayerData.Current.diamond >= Mathf.Abs(diamond))
                {
                    PlayerData.Current.diamond -= Mathf.Abs(diamond);
                    PlayerData.Save();

                    if (GameUtils.IsInSimulationScene())
                    {
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
                    }
                    else if (GameUtils.IsInMatch3Scene())
                    {
                        MonoSingleton<GameInstanceBehaviour>.Instance.UpdateCoinAndDiamond(true);
                    }

                    MonoSingleton<IAPController>.Instance.AddSpecialOfferItems(_itemStrings, this);
                    Singleton<AnalyticManager>.Instance.SetBuyOfferEvents(PlayerData.Current.Level, PlayerData.Current.diamond,
                                                                            PlayerData.Current.coin, _offerName, PlayerData.Current.coin, PlayerData.Current.diamond);
                }
                else
                {
                    // The diamond shortage alert works like the coin one, but it opens the shop on
                    // the diamond tab.
                    _buyButton.interactable = false;
                    CloseButton.interactable = false;

                    AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE,
                                        Singleton<GameText>.Instance.TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC,
                                        delegate ()
                                        {
                                            MonoSingleton<SimulationInstanceBehaviour>.Instance.OpenShop(OpenShopTo.Diamond, delegate
                                            {
                                                _buyButton.interactable = true;
                                                CloseButton.interactable = true;
                                            },
                                                                null);
                                        },
                                        delegate ()
                                        {
                                            OnTouchCloseButton();
                                        },
                                        SortName: "overlay");
                }

                break;
        }
    }

    /// <summary>
    /// Closes the dialog and shows a sorry alert. In match-3, both alert buttons restore board and
    /// power-up touch and the ready state; in the simulation scene, both restore the UI.
    /// </summary>
    public void ShowOfferNotAvailable()
    {
        hideWithAction( delegate 
        {
            Singleton<SoundController>.Instance.playButtonSound();
            Destroy(gameObject);

            if (GameUtils.IsInMatch3Scene())
            {
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_SORRY,
                                    Singleton<GameText>.Instance.TEXT_OFFER_NOT_AVAILABLE,
                                    delegate
                                    {
                                        BoardBehaviours.Instance.enableBoardTouch();
                                        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                                        PowerUpManager.Instance.enableTouchPowerUp(-1);
                                        MonoSingleton<GameInstanceBehaviour>.Instance.switchReadyState();
                                    },
                                    delegate ()
                                    {
                                        BoardBehaviours.Instance.enableBoardTouch();
                                        MonoSingleton<GameInstanceBehaviour>.Instance.black.turnOff();
                                        PowerUpManager.Instance.enableTouchPowerUp(-1);
                                        MonoSingleton<GameInstanceBehaviour>.Instance.switchReadyState();
                                    },
                                    "",
                                    sortingLayer: -9999,
                                    SortName: "overlay");

            }
            else
            {
                AppManager.ShowAlert(Singleton<GameText>.Instance.TEXT_SORRY,
                                    Singleton<GameText>.Instance.TEXT_OFFER_NOT_AVAILABLE,
                                    delegate
                                    {
                                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                                    },
                                    delegate ()
                                    {
                                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
                                    },
                                    "",
                                    sortingLayer: -9999,
                                    SortName: "overlay");

                // Unlike in the other close paths, IsEngaging is cleared right after the alert is
                // shown, not inside an alert callback.
                MonoSingleton<SimulationInstanceBehaviour>.Instance.offerButton.GetComponent<OfferButtonBehaviour>().IsEngaging = false;
            }
        });
    }
}
