using UnityEngine;

/// <summary>
/// A board piece that can slide diagonally into an empty cell below it.
/// </summary>
public interface ICrossable
{
	void cross(int col, int row, Vector3 crossposition);
}
