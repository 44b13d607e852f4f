using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The review form of the friend zone: the visitor taps a star (1 to 5) and may write a comment;
/// FriendZoneController reads both when the visitor goes home. No star tapped gives a rating of 0.
/// </summary>
public class DialogReviewController : Singleton<DialogReviewController>
{
    public InputField commentInput;
    // stars[i] is lit when the rating is above i.
    public GameObject[] stars;

    private int _rating;

    public void OnTouchStar(int rating)
    {
        _rating = Mathf.Clamp(rating, 0, stars.Length);
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < _rating);
        }
    }

    public int GetRating()
    {
        return _rating;
    }

    public string GetComment()
    {
        return commentInput.text;
    }
}
