using System;
using System.Collections.Generic;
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
		// The rating friends see is the sum of the stars of the reviews left to the player.
		Read("reviews/" + id, snapshot =>
		{
			foreach (DataSnapshot review in snapshot.Children)
			{
				data.totalRating += JsonUtility.FromJson<VisitorReview>(review.GetRawJsonValue()).rating;
			}
			Write(FirebaseDatabase.DefaultInstance.RootReference.Child("users").Child(id), JsonUtility.ToJson(data));
		});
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

	/// <summary>
	/// The players kept under "users", other than this one.
	/// </summary>
	public void LoadFriends(Action<List<FriendInfo>> onLoaded)
	{
		string id = GetSocial.User.Id;
		Read("users", snapshot =>
		{
			List<FriendInfo> friends = new List<FriendInfo>();
			foreach (DataSnapshot user in snapshot.Children)
			{
				if (user.Key != id)
				{
					friends.Add(new FriendInfo((IDictionary<string, object>)user.Value));
				}
			}
			onLoaded(friends);
		});
	}

	/// <summary>
	/// The visitors who left this player a review, each once.
	/// </summary>
	public void LoadVisitors(Action<List<FriendInfo>> onLoaded)
	{
		List<FriendInfo> visitors = new List<FriendInfo>();
		string id = GetSocial.User.Id;
		if (string.IsNullOrEmpty(id))
		{
			onLoaded(visitors);
			return;
		}
		Read("reviews/" + id, snapshot =>
		{
			foreach (DataSnapshot review in snapshot.Children)
			{
				VisitorReview visitor = JsonUtility.FromJson<VisitorReview>(review.GetRawJsonValue());
				if (!visitors.Exists(v => v.getSocialId == visitor.getSocialId))
				{
					visitors.Add(new FriendInfo(visitor));
				}
			}
			onLoaded(visitors);
		});
	}

	/// <summary>
	/// Reads the friend's data into FriendData, set to the space of the friend's last garden (0 earth, 1 sky,
	/// 2 wonderland), then runs onLoaded. A friend with no data kept is not loaded.
	/// </summary>
	public void LoadFriendData(string friendId, Action onLoaded)
	{
		Read("users/" + friendId, snapshot =>
		{
			if (!snapshot.Exists)
			{
				Debug.LogWarning("Firebase: no data for " + friendId);
				return;
			}
			FriendData friend = JsonUtility.FromJson<FriendData>(snapshot.GetRawJsonValue());
			int garden = Array.FindIndex(GameModel.Instance.gardenConfigs, mID => GameUtils.GetGardenName(mID, false) == friend.lastGarden);
			friend.currentSpaceLoading = garden < GameConsts.NUM_OF_EARTH_GARDEN ? 0 : garden < GameConsts.NUM_OF_EARTH_GARDEN + GameConsts.NUM_OF_SKY_GARDEN ? 1 : 2;
			FriendData = friend;
			onLoaded();
		});
	}

	private void Read(string path, Action<DataSnapshot> onRead)
	{
		FirebaseDatabase.DefaultInstance.GetReference(path).GetValueAsync().ContinueWith(task =>
		{
			if (task.IsFaulted)
			{
				Debug.LogWarning("Firebase: " + path + " not read: " + task.Exception.GetBaseException().Message);
				return;
			}
			onRead(task.Result);
		}, TaskContinuationOptions.ExecuteSynchronously);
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
