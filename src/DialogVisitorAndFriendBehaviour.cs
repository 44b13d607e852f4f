using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The visitors' and friends' dialog: the other players the backend holds, and the visitors who left this
/// player a review, a row each (name, level, last garden). A row's tap reads that player's data and visits
/// their last garden's world in the friend zone.
/// </summary>
public class DialogVisitorAndFriendBehaviour : Dialog
{
	// The friend-zone scene of each space, as FriendData.currentSpaceLoading numbers them.
	private static readonly string[] FRIENDZONE_SCENES = { GameConsts.DEFAULT_SCENE_FRIENDZONE_NAME, GameConsts.DEFAULT_SCENE_FRIENDZONE2_NAME, GameConsts.DEFAULT_SCENE_FRIENDZONE3_NAME };

	public Text title;
	public Text friendTitle;
	public Text visitorTitle;
	public Transform friendList;
	public Transform visitorList;
	// The row copied for each player: children 0 name, 1 level, 2 last garden.
	public GameObject row;

	protected override void Init()
	{
		base.Init();
		AppManager.SafeSetText(title, Singleton<GameText>.Instance.TEXT_VISITOR_FRIEND_TITLE);
		AppManager.SafeSetText(friendTitle, Singleton<GameText>.Instance.TEXT_VISITOR_FRIEND_FRIENDS);
		AppManager.SafeSetText(visitorTitle, Singleton<GameText>.Instance.TEXT_VISITOR_FRIEND_VISITORS);
		Singleton<FirebaseManager>.Instance.LoadFriends(friends =>
		{
			AddRows(friendList, friends, "FRIEND");
			Singleton<FirebaseManager>.Instance.LoadVisitors(visitors =>
			{
				// A review does not tell the visitor's garden; the visitor's own entry among the players does.
				foreach (FriendInfo visitor in visitors)
				{
					FriendInfo player = friends.Find(f => f.getSocialId == visitor.getSocialId);
					if (player != null)
					{
						visitor.lastGarden = player.lastGarden;
					}
				}
				AddRows(visitorList, visitors, "VISITOR");
			});
		});
	}

	private void AddRows(Transform list, List<FriendInfo> players, string visitSource)
	{
		foreach (FriendInfo info in players)
		{
			GameObject item = Instantiate(row, list);
			item.name = row.name;
			item.SetActive(true);
			AppManager.SafeSetText(AppManager.SafeGetChildComponent<Text>(item.transform, 0), info.displayName);
			AppManager.SafeSetText(AppManager.SafeGetChildComponent<Text>(item.transform, 1), info.level.ToString());
			AppManager.SafeSetText(AppManager.SafeGetChildComponent<Text>(item.transform, 2), info.lastGarden);
			item.GetComponent<Button>().onClick.AddListener(() => OnTouchPlayer(info, visitSource));
		}
	}

	private void OnTouchPlayer(FriendInfo info, string visitSource)
	{
		Singleton<SoundController>.Instance.playButtonSound();
		Singleton<FirebaseManager>.Instance.LoadFriendData(info.getSocialId, () =>
		{
			FriendData friend = Singleton<FirebaseManager>.Instance.FriendData;
			Singleton<AnalyticManager>.Instance.SetVisitHouseEvent(PlayerData.Current.Level, friend.level, visitSource);
			destroy();
			Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene(FRIENDZONE_SCENES[friend.currentSpaceLoading], 50);
		});
	}

	public override void OnTouchCloseButton()
	{
		Singleton<SoundController>.Instance.playButtonSound();
		hideWithAction(destroy);
	}
}
