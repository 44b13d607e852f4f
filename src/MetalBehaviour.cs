/*
 * Blocking board object that only stores its id and cell and always reports normal state.
 */
using UnityEngine;

public class MetalBehaviour : BoardObject
{
	public void Init (int id, int col, int row)
	{
		this.isInited = true;
		this.isBlock = true;
		this.mID = id;
		this.mCol = col;
		this.mRow = row;
	}

	public override bool IsInNormalState ()
	{
		return true;
	}
}
