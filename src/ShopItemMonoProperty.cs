using System;

/// <summary>
/// Serializable id and type pair for a shop item.
/// </summary>
[Serializable]
public class ShopItemMonoProperty
{
    public ShopItemMonoProperty()
    { }

    public ShopItemMonoProperty(string id, string type)
    {
        Id = id;
        Type = type;
    }

    /** 
     * Id is the Unique identifier for item.
     */
    public string Id { get; set; }
	
	/** 
	 * Type is the type of item.
	 */
    public string Type { get; set; }
}
