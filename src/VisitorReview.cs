using System;

/// <summary>
/// A review a visitor leaves on a friend's gardens: who left it, the stars given and the comment.
/// Sent as JSON to the friend's list of reviews (FirebaseManager.SubmitReview).
/// </summary>
[Serializable]
public class VisitorReview
{
    public string displayName;
    public string avatarUrl;
    public string getSocialId;
    public int level;
    public int rating;
    public string comment;
}
