using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what a cat's skeleton wears: each cloth puts the region of its id (the part before any
/// '#') in the skeleton slots of its type. Head, Face and Neck have one slot each; wings take the
/// one or two Wings_* slots of their wing type (V, V2, I, H, X) from the shop data.
/// </summary>
public class MeowWearingHelper : MonoBehaviour
{
	private readonly Dictionary<MeowSlot, string> worn = new Dictionary<MeowSlot, string>();

	private static readonly MeowSlot[] WING_SLOTS = {
		MeowSlot.Wings_V_1, MeowSlot.Wings_V_2, MeowSlot.Wings_V2_1, MeowSlot.Wings_V2_2,
		MeowSlot.Wings_I_1, MeowSlot.Wings_H_1, MeowSlot.Wings_X_1, MeowSlot.Wings_X_2
	};

	public void SetCloth(string type, string id)
	{
		string region = id.Split('#')[0];
		if (type == "Wings")
		{
			ResetWings();
			foreach (MeowSlot slot in WingSlotsOf(region))
			{
				worn[slot] = region;
			}
			return;
		}
		worn[(MeowSlot)System.Enum.Parse(typeof(MeowSlot), type)] = region;
	}

	public void ResetCloth(string type)
	{
		worn.Remove((MeowSlot)System.Enum.Parse(typeof(MeowSlot), type));
	}

	public void ResetWings()
	{
		foreach (MeowSlot slot in WING_SLOTS)
		{
			worn.Remove(slot);
		}
	}

	static MeowSlot[] WingSlotsOf(string id)
	{
		ShopItemProperty item = GameModel.Instance.getShopItemWithId(id, "Wings");
		switch (item != null ? item.WingType : string.Empty)
		{
			case "V": return new MeowSlot[] { MeowSlot.Wings_V_1, MeowSlot.Wings_V_2 };
			case "V2": return new MeowSlot[] { MeowSlot.Wings_V2_1, MeowSlot.Wings_V2_2 };
			case "I": return new MeowSlot[] { MeowSlot.Wings_I_1 };
			case "H": return new MeowSlot[] { MeowSlot.Wings_H_1 };
			case "X": return new MeowSlot[] { MeowSlot.Wings_X_1, MeowSlot.Wings_X_2 };
			default: return new MeowSlot[0];
		}
	}
}
