/*
 * Fills a merchandise tile's description and button labels from localized text when the tile
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class MerchItem : MonoBehaviour {

    public string ProductID;
    public bool hasMoreSize;
    public bool hasMoreColor;
    public int numOfSize;
    public int numOfColor;

    public Text txtDesc;
    public Text txtButton;

    /// <summary>
    /// If both flags are set, the colour message overwrites the size message because both write
    /// txtDesc; if neither is set, txtDesc keeps its existing text.
    /// </summary>
    void Start()
    {
        if (hasMoreSize)
        {
            txtDesc.text = string.Format(Singleton<GameText>.Instance.TEXT_MERCH_SIZE_AVAILABLE, numOfSize);
        }
        if (hasMoreColor)
        {
            txtDesc.text = string.Format(Singleton<GameText>.Instance.TEXT_MERCH_COLORS_AVAILABLE, numOfColor);
        }
        
        txtButton.text = Singleton<GameText>.Instance.TEXT_LEARN_MORE;
    }

    public void ShowMerch()
    {

    }
}
