/*
 * Holds fixed data for one shop item: identifier, display name, price, unlock level, currency and
 * category. All values are set in the constructor and exposed only through getters, so an instance
 * never changes after creation.
 */
using UnityEngine;
using System.Xml.Serialization;
[System.Serializable]
public class ItemProperties  
{   protected string id;
	protected string name;
    protected int cost;
    protected int level;
	  protected EnumCurrency currency;

    protected FeaturedType itemType;

    /// <summary>
    /// The name comes before the id here; category falls back to Toy and currency to Gold when
    /// omitted.
    /// </summary>
    public ItemProperties(string name, string id, int cost, int level, FeaturedType itemType = FeaturedType.Toy, EnumCurrency currency = EnumCurrency.Gold)
    {
        this.id = id;
		this.name = name;
        this.cost = cost;
        this.level = level;
		 this.currency = currency;
        this.itemType = itemType;
    }

    public int Cost
    {
        get
        {
            return this.cost;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
    }
	
	 public EnumCurrency Currency
    {
        get
        {
            return this.currency;
        }
    }
	
	
      public FeaturedType ItemType
    {
        get
        {
            return this.itemType;
        }
    }
	public string Name
	{
		get{
			
			return this.name;
		}
	}


	public string ID
	{
		get{
			
			return this.id;
		}
	}


}
