using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One daily mission as MissionData reads it from the mission sheet: the level that offers it, its
/// kind and target, the rewards it pays, and the subtype that the progress events are matched
/// against. Only the subtype of the mission's own kind is set; the others keep None.
/// </summary>
public class MissionItems
{
    public int id;
    public int level;
    public MissionsType misionType;
    public int totalProcess;
    public string description;

    public int rewardCoins;
    public int rewardDiamonds;
    public int rewardFish;
    public int rewardsStars;

    // Index into MissionData.IDIcon, set by MissionData.ValidateIconMission.
    public int IconId;
    // A sprite that replaces the looked-up icon on the card when set.
    public Sprite iconTitle;

    public MissionValue.TookPhotoType tookPhotoType;
    public bool requireSharephoto;
    public MissionValue.ToyType toyType;
    public MissionValue.UnboxType unboxType;
    public MissionValue.GardenType gardenType;
    public MissionValue.LikeSocialType social;
    public MissionValue.CollectPieceType collectPieceType = MissionValue.CollectPieceType.None;
    public MissionValue.CreatePieceType createPieceType = MissionValue.CreatePieceType.None;

    // Dress missions: the required clothes as written in the sheet, and one ClothesID per cloth.
    public string IdItems = string.Empty;
    public List<ClothesID> clothesID = new List<ClothesID>();
}
