using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One cell of the level editor's grid, at row x and column y. Touching it paints the cell with
/// the editor's current brush; UpdateSprite shows the value already in the editor's array.
/// </summary>
public class GridContents : MonoBehaviour, IPointerDownHandler
{
    private int x;
    private int y;
    private MapsEditor maps;
    private Image image;

    public void Init(int x, int y, MapsEditor maps)
    {
        this.x = x;
        this.y = y;
        this.maps = maps;
        image = GetComponent<Image>();
        // Named after its place so a cell can be told apart from the others ("Grid_2_3").
        gameObject.name = "Grid_" + x + "_" + y;
    }

    public void UpdateSprite()
    {
        image.sprite = maps.UpdateSprite(x, y);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnTouch();
    }

    public void OnTouch()
    {
        image.sprite = maps.GetSprite(x, y);
    }
}
