using System;
using System.Collections.Generic;
using DeltaDNA;

/// <summary>
/// Asks analytics for the offer of a decision point and opens it. An engagement that carries an
/// offer answers, in its parameters, "offerString" (see DialogDDNAOffer.DeSerializeOffer) and
/// "offerImageURL" (the offer's picture). Offers of the local decision points (GameConsts
/// LOCAL_OFFER_*) are shown once: their offer string is kept in GameConsts.UsedLocalOffer.
/// </summary>
public class DDNAOfferManager
{
	private static readonly string[] LOCAL_DECISION_POINTS =
	{
		GameConsts.LOCAL_OFFER_OUT_OF_MOVE_DECISION_POINT,
		GameConsts.LOCAL_OFFER_LEVEL_UP_DECISION_POINT,
		GameConsts.LOCAL_OFFER_OUT_OF_CAT_ANGEL_DECISION_POINT,
		GameConsts.LOCAL_OFFER_UNLOCK_GARDEN_DECISION_POINT,
		GameConsts.LOCAL_OFFER_MISSION_DECISION_POINT
	};

	public bool IsLocalOffer(string decisionPoint)
	{
		return Array.IndexOf(LOCAL_DECISION_POINTS, decisionPoint) >= 0;
	}

	/// <summary>
	/// With a dialog, the engagement checks that the dialog's offer is still on: the same offer
	/// string is bought, anything else shows that it is not available. Without one, an offer that
	/// comes back is opened; in the match-three scene it is kept for the board to show.
	/// </summary>
	public void EngageOffer(string decisionPoint, DialogDDNAOffer dialog = null, string justUnlockGardenName = "")
	{
		if (!DDNA.Instance.HasStarted)
		{
			if (dialog != null)
			{
				dialog.ShowOfferNotAvailable();
			}
			return;
		}

		Engagement engagement = new Engagement(decisionPoint).AddParam("levelInt", PlayerData.Current.Level);
		if (!string.IsNullOrEmpty(justUnlockGardenName))
		{
			engagement.AddParam("gardenName", justUnlockGardenName);
		}
		DDNA.Instance.RequestEngagement(engagement, delegate(Dictionary<string, object> response)
		{
			string offerString, imageURL;
			GetOffer(response, out offerString, out imageURL);

			if (dialog != null)
			{
				if (offerString == dialog.Offer.OfferString)
				{
					dialog.BuyOffer();
				}
				else
				{
					dialog.ShowOfferNotAvailable();
				}
				return;
			}

			if (string.IsNullOrEmpty(offerString) || string.IsNullOrEmpty(imageURL))
			{
				return;
			}
			if (GameConsts.UsedLocalOffer != null && GameConsts.UsedLocalOffer.Contains(offerString))
			{
				return;
			}

			string name, timeColor, endDate;
			int duration;
			List<string> items;
			try
			{
				DialogDDNAOffer.DeSerializeOffer(offerString, out name, out timeColor, out endDate, out duration, out items);
			}
			catch (Exception)
			{
				return;
			}
			AppManager.Instance.ShowDDNAEngageDialog(imageURL, decisionPoint, offerString, GameUtils.IsInMatch3Scene(), duration <= 0);
		});
	}

	/// <summary>
	/// Drops the timed offer once it is bought or over. A local one that ran out is kept as used,
	/// so it is not offered again.
	/// </summary>
	public void CheckCurrentOffer()
	{
		DDNAOffer offer = GameConsts.TimeOffer;
		if (offer == null || (!offer.IsBought && offer.EndDate > DateTime.UtcNow))
		{
			return;
		}
		if (IsLocalOffer(offer.DecisionPoint) && GameConsts.UsedLocalOffer != null && !GameConsts.UsedLocalOffer.Contains(offer.OfferString))
		{
			GameConsts.UsedLocalOffer.Add(offer.OfferString);
			GameUtils.SaveUsedOffer();
		}
		GameConsts.TimeOffer = null;
	}

	private static void GetOffer(Dictionary<string, object> response, out string offerString, out string imageURL)
	{
		offerString = null;
		imageURL = null;
		object parameters;
		if (response == null || !response.TryGetValue("parameters", out parameters))
		{
			return;
		}
		Dictionary<string, object> values = parameters as Dictionary<string, object>;
		if (values == null)
		{
			return;
		}
		object value;
		if (values.TryGetValue("offerString", out value) && value != null)
		{
			offerString = value.ToString();
		}
		if (values.TryGetValue("offerImageURL", out value) && value != null)
		{
			imageURL = value.ToString();
		}
	}
}
