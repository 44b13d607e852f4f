/*
 * Holds one clothing shop entry's data; IsOwned looks the item up in the current player's cloths
 * by mType and then mID, and counts it as owned only when the stored count is above zero.
 */
using System;
using SmartLocalization;
using UnityEngine;

public class ClothShopItem : System.Object
{
	public string mID;
	public string mName;
	public ShopItemRare mRate;
	public string mType;
	public int mIndex;
	public string mCurrency;
	public int mCost;
	public Vector3 mOffset;
	public string mWingType;
	public int mUnlockLevel;
	public bool IsOwned {
		get{
			if ( !PlayerData.Current.cloths[mType].ContainsKey(mID)) {
				return false;
			}
			return PlayerData.Current.cloths[mType][mID] > 0;
		}
	}
	public FeaturedType mFeaturedType;
	public bool isFeaturedItem;
	public bool Featured;
	public Available available;
}
