/*
 * Holds the profile fields shown for a friend, filled from a string-keyed dictionary, copied from
 * a VisitorReview, or left empty.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class FriendInfo
{
    public string displayName;
    public string avatarUrl;
    public int level;
    public int totalRating;
    public int totalCat;
    public string getSocialId;
    public string lastGarden;

    /// <summary>
    /// Every listed key must be present with a non-null value, and level, totalCat and totalRating
    /// must parse as integers, or an exception is thrown.
    /// </summary>
    public FriendInfo(IDictionary<string, object> dict)
    {
        level = int.Parse(dict["level"].ToString());
        totalCat = int.Parse(dict["totalCat"].ToString());
        totalRating = int.Parse(dict["totalRating"].ToString());
        lastGarden = dict["lastGarden"].ToString();
        getSocialId = dict["getSocialId"].ToString();
        avatarUrl = dict["avatarUrl"].ToString();
        displayName = dict["displayName"].ToString();
    }
    
    public FriendInfo(VisitorReview visitor)
    {
        level = visitor.level;
        // A visitor review supplies no cat or rating totals, so both start at zero and lastGarden
        // shows a placeholder text.
        totalCat = 0;
        totalRating = 0;
        lastGarden = "Loading...";
        getSocialId = visitor.getSocialId;
        avatarUrl = visitor.avatarUrl;
        displayName = visitor.displayName;
    }

    public FriendInfo() { }
}
