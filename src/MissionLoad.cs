/// <summary>
/// One row of the mission sheet ("Sheet1"), every cell as written; MissionData parses it into
/// MissionItems. A column a row leaves out reads as empty.
/// </summary>
[System.Serializable]
public class MissionLoad
{
    public string id = string.Empty;
    public string level = string.Empty;
    public string missionType = string.Empty;
    public string totalProcess = string.Empty;
    public string description = string.Empty;
    public string rewardCoins = string.Empty;
    public string rewardDiamonds = string.Empty;
    public string rewardFish = string.Empty;
    public string rewardStars = string.Empty;
    public string tookPhotoType = string.Empty;
    public string requireSharePhoto = string.Empty;
    public string toyType = string.Empty;
    public string unboxType = string.Empty;
    public string gardenType = string.Empty;
    public string requireClothes = string.Empty;
    public string requireLike = string.Empty;
    public string collectPieceID = string.Empty;
    public string createPieceType = string.Empty;
}
