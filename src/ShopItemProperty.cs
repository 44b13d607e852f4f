/*
 * Holds one shop item's catalog data. The full constructor copies each argument, casts the integer
 * available to the Available enum and sets Featured only when featured is 1. FeaturedType,
 * IsFeaturedItem, PriorityItem and PriorityDays keep their defaults and must be set separately.
 */
using System;

[Serializable]
public class ShopItemProperty
{
    public ShopItemProperty()
    {
    }

    public ShopItemProperty(string id, string name, int rare, ShopItemType type, string currency,
                            int unlock, int cost, string wingType, int nonBlancing,
                            int available, int featured)
    {
        Id = id;
        Name = name;
        Rare = rare;
        Type = type;
        Currency = currency;
        UnlockLevel = unlock;
        Cost = cost;
        WingType = wingType;
        NonBlancing = nonBlancing;
        Available = (Available)available;

        if (featured == 1) Featured = true;
    }

    public string Id { get; set; }

    public string Name { get; set; }

    public int Rare { get; set; }

    public ShopItemType Type { get; set; }

    public string Currency { get; set; }

    public int UnlockLevel { get; set; }

    public int Cost { get; set; }

    public string WingType { get; set; }

    public int NonBlancing { get; set; }

    public FeaturedType FeaturedType { get; set; }

    public bool IsFeaturedItem { get; set; }
    
    public Available Available { get; set; }
    
    public bool Featured{ get; set; }
    
    public string PriorityItem { get; set; }
    
    public int PriorityDays { get; set; }

    public override string ToString()
    {
        // Prints the first eight properties separated by spaces; NonBlancing and every property
        // after it are left out.
        return string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", Id, Name, Rare, Type, Currency, UnlockLevel,
                             Cost, WingType);
    }
}
