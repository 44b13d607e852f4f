/*
 * Carries a column, row and position together as one parameter object.
 */
using UnityEngine;

public class EffectLineParam
{
	public int mCol;
	public int mRow;
	public Vector3 mPosition;
	public EffectLineParam(int col, int row, Vector3 pos)
	{
		mCol = col;
		mRow = row;
		mPosition = pos;
	}
}
