using System.Threading.Tasks;
using UnityEngine;
using Firebase.Database;
using GetSocialSdk.Core;

/// <summary>
/// The backend of the friend visits: the player's public garden data under "users/{id}", the
/// reviews visitors leave in the list "reviews/{friend id}", and the friend being visited.
/// </summary>
public class FirebaseManager : Singleton<FirebaseManager>
{
	/// <summary>
	/// The friend whose gardens the friend-zone scene shows. A serialized field, so never null: a
	/// blank one (no gardens list, no id) when no friend was loaded.
	/// </summary>
	public FriendData FriendData = new FriendData();

	/// <summary>
	/// Saves what friends see of the player. Needs a GetSocial user id; without one nothing is sent.
	/// </summary>
	public void SavePlayerDataGetsocial()
	{
		string id = GetSocial.User.Id;
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		FriendData data = new FriendData();
		data.gardens = PlayerData.Current.gardens;
		data.displayName = GetSocial.User.DisplayName;
		data.avatarUrl = GetSocial.User.AvatarUrl;
		data.level = PlayerData.Current.Level;
		data.totalCat = PlayerData.Current.totalcats;
		data.getSocialId = id;
		data.lastGarden = GameUtils.GetLastGarden();
		Write(FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(id), JsonUtility.ToJson(data));
	}

	/// <summary>
	/// Adds the review to the friend's list of reviews.
	/// </summary>
	public void SubmitReview(string friendId, VisitorReview review)
	{
		if (string.IsNullOrEmpty(friendId))
		{
			return;
		}
		Write(FirebaseDatabase.DefaultInstance.RootReference.Child("reviews").Child(friendId).Push(), JsonUtility.ToJson(review));
	}

	private void Write(DatabaseReference reference, string json)
	{
		reference.SetRawJsonValueAsync(json).ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
				Debug.LogWarning("Firebase: " + reference.Key + " not saved: " + task.Exception.GetBaseException().Message);
			}
		}, TaskContinuationOptions.ExecuteSynchronously);
	}
}
