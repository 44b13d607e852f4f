using System;
using UnityEngine;

/// <summary>
/// An offer brought by an analytics engagement: its decision point, its offer string (the format
/// DialogDDNAOffer.DeSerializeOffer reads), its picture and, for a timed offer, when it ends.
/// Saved with GameUtils.SaveOffer; the picture is saved beside it as its own file.
/// </summary>
[Serializable]
public class DDNAOffer
{
	public string DecisionPoint;
	public string OfferString;
	public bool IsBought;
	public DateTime EndDate;
	[NonSerialized]
	public Texture2D Image;
}
