/// <summary>
/// One row of the special mission sheet ("Sheet1"), every cell as written; MissionData parses it
/// into SpecialMissionItems. A column a row leaves out reads as empty.
/// </summary>
[System.Serializable]
public class SpecialMissionLoad
{
    public string id = string.Empty;
    public string missionType = string.Empty;
    public string totalRequire = string.Empty;
    public string rewardCoins = string.Empty;
    public string rewardDiamonds = string.Empty;
    public string rewardFish = string.Empty;
    public string rewardStars = string.Empty;
    public string idAction = string.Empty;
    public string requireCollect = string.Empty;
    public string requireClothes = string.Empty;
    public string tookPhotoType = string.Empty;
    public string requireSharePhoto = string.Empty;
    public string toyType = string.Empty;
}
