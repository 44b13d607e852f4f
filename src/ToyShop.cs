/*
 * Fills a shop panel with toy items. On start it stores itself in a static field, reads the
 * featured shop configuration and creates one slot under the grid for each Toy entry. Each time it
 * is enabled, it resets the title from localized text.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class ToyShop : MonoBehaviour
{
    public static ToyShop Instance;

    [Header("UI")]
    [SerializeField] private GridLayoutGroup panelGrid;
    [SerializeField] private Item_Slot itemPrefab;
    public List<Item_Slot> itemsSlot = new List<Item_Slot>();
    [SerializeField] private Text ToyShopTitle;


    // Use this for initialization
    void Start()
    {
        Instance = this;
        Init();
    }

    void OnEnable()
    {
        UpdateLanguage();
    }

    void Init()
    {
        int a = GameModel.Instance.GetFeaturedShopConfig().Length;
        for (int i = 0; i < a; i++)
        {
            // The configuration is fetched again on each pass. Entries of any other type are
            // skipped and produce no slot.
            ShopItemProperty p = GameModel.Instance.GetFeaturedShopConfig()[i].itemCalled;
            if (p.FeaturedType == FeaturedType.Toy)
            {
                var _item = new ItemProperties(p.Name, p.Id, p.Cost, p.UnlockLevel, FeaturedType.Toy);
                GameObject g = Instantiate(itemPrefab.gameObject);
                g.transform.SetParent(panelGrid.transform);
                // Scale is set to one after reparenting so the slot keeps its prefab size inside
                // the grid.
                g.transform.localScale = Vector3.one;
                var temp = g.GetComponent<Item_Slot>();
                temp.Init(_item, "prefabs/simulation/ware/cloth/shop/featured/" + p.Id);
                itemsSlot.Add(temp);
            }
          
        }
    }
    public void UpdateLanguage()
    {
        ToyShopTitle.text = Singleton<GameText>.Instance.TOYSHOP_TITLE;
    }
}
