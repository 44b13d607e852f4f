/*
 * Serializable record of a friend's profile fields plus their list of GardenInfo entries; it holds
 * data only.
 */
using System.Collections.Generic;

[System.Serializable]
public class FriendData
{
    public List<GardenInfo> gardens;
    public string displayName;
    public string avatarUrl;
    public int level;
    public int totalRating;
    public int totalCat;
    public string getSocialId;
    public string lastGarden;
    public int currentSpaceLoading;
}
