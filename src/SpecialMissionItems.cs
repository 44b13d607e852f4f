using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission of the special (holiday) event as MissionData reads it from the special sheet. The
/// special missions run one at a time; claiming one starts the action idAction (see ActionMission).
/// </summary>
public class SpecialMissionItems
{
    public int id;
    public MissionsType missionType;
    public int TotalProcess;

    public int RewardCoins;
    public int RewardDiamonds;
    public int RewardFish;
    public int RewardsStars;

    public int idAction;

    // Index into MissionData.IDSpecialIcon, set by MissionData.ValidateIconSpecialMission.
    public int iconID;
    // A sprite that replaces the looked-up icon on the card when set.
    public Sprite iconTitle;

    public MissionValue.CollectType collectType;
    public MissionValue.GardenType gardenType;
    public MissionValue.TookPhotoType tookPhotoType;
    public bool IsRequireSharePhoto;
    public MissionValue.ToyType toyType;

    // Dress missions: the required clothes as written in the sheet, and one ClothesID per cloth.
    public string IdItems = string.Empty;
    public List<ClothesID> clothesID = new List<ClothesID>();
}
