using UnityEngine;

/// <summary>
/// A background tile of the board. The tile prefabs carry it so the board can keep them by cell;
/// a tile has no behaviour of its own.
/// </summary>
public class TileBehaviour : MonoBehaviour
{
}
