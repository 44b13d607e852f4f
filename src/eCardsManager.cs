/*
 * Builds one card tile per entry in eCardsImage, opens the share panel for the selected card,
 * shows the caption, and handles leaving the screen. _isSharing blocks new selections until the
 * share panel's close callback clears it. IsbackMenu makes the scene change start only once.
 * DoShare reads defaultCard, so it depends on DoSelectCard having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class eCardsManager : Singleton<eCardsManager>
{
    [Header("Effect")]
    public Behaviour Blur;

    [Header("UI")]
    public GridLayoutGroup UIGridLayout;
    public Image UISelect;
    public Sprite[] eCardsImage;
    public Color[] color;
    public string[] DefaultText;

    [Header("Board")]
    public eCardsShare cardShare;

    [Header("UI share")]
    public InputField UIInputField;
    public Text UIShowText;

    private bool _isSharing = false;

    public eCardsTem Card;
	
	public Text txtTitle;

    void Start()
    {
        // color is read with the same index, so it needs at least as many entries as eCardsImage.
        for (int i = 0; i < eCardsImage.Length; i++)
        {
            GameObject eCardsObject = Instantiate(Card.gameObject);
            eCardsObject.transform.SetParent(UIGridLayout.transform);
            eCardsObject.transform.localScale = Vector3.one;
            eCardsObject.transform.localPosition = Vector3.zero;
            eCardsObject.GetComponent<eCardsTem>().ChangeImage(eCardsImage[i], color[i]);
            eCardsObject.GetComponent<eCardsTem>().IsHaveMission = false;
            // Every tile starts with the same default caption and no mission.
            eCardsObject.GetComponent<eCardsTem>().DefaultText = Singleton<GameText>.Instance.TEXT_E_CARDS_VALENTINES;
            eCardsObject.gameObject.SetActive(true);
        }
		
		txtTitle.text = Singleton<GameText>.Instance.TEXT_E_CARDS;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Once a scene load has started, Escape does nothing.
            if (IsbackMenu)
            {
                return;
            }
            // Escape closes the share panel first when it is open and leaves the screen only when
            // it is not.
            if(cardShare.gameObject.activeSelf)
            {
                cardShare.DoClose();
            }
            else
            {
                BackToMenu();
            }
        }
    }

    public void DoSelectCard(eCardsTem card)
    {
        Debug.Log("isSharing " + _isSharing);
        if (!_isSharing)
        {
            Singleton<SoundController>.Instance.playButtonSound();
            Blur.enabled = true;
            UISelect.gameObject.SetActive(true);
            // The single highlight is reparented and centred onto the chosen card, so it moves
            // from card to card.
            UISelect.transform.SetParent(card.transform);
            UISelect.transform.localPosition = Vector3.zero;
            UISelect.transform.localScale = Vector3.one;
            UIInputField.gameObject.SetActive(true);
            UIShowText.gameObject.SetActive(false);
            UIShowText.color = card.CardColor;

            UIInputField.placeholder.color = card.CardColor;
            UIInputField.textComponent.color = card.CardColor;

            defaultCard = card;
            _isSharing = true;
            // Runs after the panel's close animation, turning the blur off and allowing a new
            // selection.
            cardShare.Init(card, delegate()
            {
                Blur.enabled = false;
                _isSharing = false;
            });
        }
    }

    public void DoShare(string TextCaption)
    {
        Singleton<SoundController>.Instance.playButtonSound();
        UIInputField.gameObject.SetActive(false);
        UIShowText.gameObject.SetActive(true);
        // An empty caption falls back to the selected card's DefaultText.
        if (!string.IsNullOrEmpty(TextCaption))
        {
            UIShowText.text = TextCaption;
        }
        else
        {
            UIShowText.text = defaultCard.DefaultText;
        }
    }

    protected eCardsTem defaultCard;
    protected bool IsbackMenu = false;
    public void BackToMenu()
    {
        if (IsbackMenu)
        {
            return;
        }
        IsbackMenu = true;
        // Ids 0, 1 and 2 each load their own scene; any other id loads nothing while IsbackMenu
        // stays set.
        switch (PlayerData.Current.GardenTypeId)
        {
            case 0:
                Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation", 50);
                break;
            case 1:
                Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation_Sky", 50);
                break;
            case 2:
                Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Simulation_WonderLand", 65);
                break;
        }
    }
}
