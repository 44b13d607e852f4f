using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One of the dressing room's four slot buttons (Head, Face, Neck, Wings): shows the item tried on
/// in that slot and, while it is not yet bought, its price. Tapping it opens that slot's shop panel.
/// </summary>
public class ButtonSlotBehaviour : MonoBehaviour
{
    public ShopType type;
    public Transform itemHolder;

    [Header("Price")]
    public GameObject priceTag;
    public Text txtPrice;
    public Image imgCurrency;
    public Sprite coinSprite;
    public Sprite diamondSprite;

    [Header("Effect")]
    public GameObject lightAnim;

    [HideInInspector] public string itemId = string.Empty;
    [HideInInspector] public string itemType = string.Empty;
    [HideInInspector] public int coinCost;
    [HideInInspector] public int diamondCost;

    private GameObject itemIcon;

    /// <summary>
    /// Shows the item in the slot in place of the one shown before.
    /// </summary>
    public void SetItem(string id, string type)
    {
        RemoveIcon();
        itemId = id;
        itemType = type;
        itemIcon = Singleton<LoadSprite>.Instance.LoadItem(id, type);
        if (itemIcon != null)
        {
            itemIcon.transform.SetParent(itemHolder);
            itemIcon.transform.localPosition = Vector3.zero;
            itemIcon.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Empties the slot; an empty slot has nothing to pay for either.
    /// </summary>
    public void ClearItem()
    {
        RemoveIcon();
        itemId = string.Empty;
        itemType = string.Empty;
        ClearPrice();
    }

    private void RemoveIcon()
    {
        if (itemIcon != null)
        {
            Destroy(itemIcon);
            itemIcon = null;
        }
    }

    /// <summary>
    /// The slot's item costs price, in diamonds or in coins.
    /// </summary>
    public void SetPriceTag(int price, bool useDiamond)
    {
        coinCost = useDiamond ? 0 : price;
        diamondCost = useDiamond ? price : 0;
        txtPrice.text = price.ToString();
        imgCurrency.sprite = useDiamond ? diamondSprite : coinSprite;
        priceTag.SetActive(true);
    }

    public void ClearPrice()
    {
        coinCost = 0;
        diamondCost = 0;
        priceTag.SetActive(false);
    }

    /// <summary>
    /// Once the dressing room has zeroed the slot's prices (the item is bought), its price tag goes.
    /// </summary>
    void Update()
    {
        if (priceTag.activeSelf && !HasChecked())
        {
            priceTag.SetActive(false);
        }
    }

    /// <summary>
    /// True while the slot holds an item chosen for buying.
    /// </summary>
    public bool HasChecked()
    {
        return coinCost > 0 || diamondCost > 0;
    }

    public void PlayLightAnimDelay(float delay)
    {
        StartCoroutine(PlayLightAnim(delay));
    }

    IEnumerator PlayLightAnim(float delay)
    {
        yield return new WaitForSeconds(delay);
        lightAnim.SetActive(true);
        lightAnim.transform.localScale = Vector3.zero;
        lightAnim.transform.DOScale(Vector3.one, 0.4f).OnComplete(() => lightAnim.SetActive(false));
    }

    public void OnTouchSlot()
    {
        Singleton<DressingRoomBehaviour>.Instance.SelectSlotItem(type);
    }
}
