/*
 * Holds a candy's id, column, row and pow; Dispose only suppresses finalization.
 */
using UnityEngine;

public class CandyParam : System.IDisposable
{
	public int id;
	public int col;
	public int row;
	public int pow;
	public CandyParam(int i, int c, int r, int p)
	{
		id = i;
		col = c;
		row = r;
		pow = p;
	}
	public void Dispose()
	{
		System.GC.SuppressFinalize(this);
	}
}
