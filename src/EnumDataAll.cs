/// <summary>
/// Groups the game's shared enumerations: power-ups, shop item kinds and rarities, shop tabs,
/// worlds, reward tiers, screens the shop can open to, effects, gift types, rating rewards, sharing
/// state, seasonal missions and mission kinds.
/// </summary>
public enum PowerUp
{
    /// <summary>
    /// CatAngel starts at 1, so CatRun is 3 and zero has no name.
    /// </summary>
    CatAngel = 1, CatPow, CatRun
}



public enum ShopItemType
{
    Head = 1,
    Face,
    Wings,
    Neck,
    Featured
}


public enum ShopItemRare
{
    common = 1,
    rare,
    legendary
}


public enum ShopType
{
    /// <summary>
    /// Starts at zero, so ShopType.Head is 0 while ShopItemType.Head is 1, and Wings and Neck are
    /// in a different order.
    /// </summary>
    Head,
    Face,
    Neck,
    Wings
}


public enum WorldType
{
    Earth,
    Sky,
    WonderLand
}


public enum RewardType
{
    COMMON = 7,
    RARE = 8,
    LEGENDARY = 9
}


public enum OpenShopTo
{
    None,
    Coin,
    Diamond,
    Cats,
    Gift,
    Offer,
    Toy,
    Match3Angle,
    Match3Coin,
    Match3Diamonds,
    Match3CatPaw,
    Match3CatGallob,
    SaleOff
}

public enum TypeEffect
{
    Coin, Diamonds, Xp,Fish
}
public enum UnboxRewardGiftType
{
    PowerUp, Coin, Diamond, Fish, GardenCat, Cloth, Effect
}
public enum UnboxRewardGiftRare
{
    /// <summary>
    /// Uses the same 7, 8 and 9 as RewardType, so an integer cast keeps the tier.
    /// </summary>
    COMMON=7, RARE=8, LEGEND=9
}

public enum RatingRewardType
{
    Coin,
    Diamond,
    Food,
    Cat,
    CommonBox,
    RareBox,
    LegendBox
}

public enum ShareSocial
{
    False, True, Other
}

public enum SpecialMission
{
    None,
    Xmas,
    Valentine,
    StPatric,
    Easter
}

public enum MissionsType
{
    None,
    LevelUp,
    Unbox,
    FeedCats,
    UnlockGarden,
    TookPhotos,
    Dress,
    Fishing,
    Toy,
    TapCat,
    EarnCoins,
    Collect,
    Like,
    CollectPiece,
    CreatePiece,
    EarnStars
}
