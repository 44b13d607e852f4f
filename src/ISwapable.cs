using UnityEngine;

/// <summary>
/// A board piece the player can swap with a neighbour.
/// </summary>
public interface ISwapable
{
	void swap(int col, int row, Vector3 swapposition);
}
