using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The friend-zone header: the visited friend's name, level, number of cats and rating.
/// </summary>
public class FriendInfoPanel : MonoBehaviour
{
    public Text nameText;
    public Text levelText;
    public Text catText;
    public Text ratingText;

    public void LoadInfo(FriendData data)
    {
        nameText.text = data.displayName;
        levelText.text = data.level.ToString();
        catText.text = data.totalCat.ToString();
        ratingText.text = data.totalRating.ToString();
    }
}
