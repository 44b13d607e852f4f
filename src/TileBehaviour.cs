using UnityEngine;

/// <summary>
/// A background tile of the board. The tile prefabs carry it and the board declares its tiles by
/// cell with this type (tileScripts); a tile has no behaviour of its own.
/// </summary>
public class TileBehaviour : MonoBehaviour
{
}
