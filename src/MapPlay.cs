/*
 * Serializable pair of a map ID and a count, both set by the constructor.
 */
using UnityEngine;

[System.Serializable]
public class MapPlay
{
	public string mID;
	public int mCount;

	public MapPlay(string id, int count){
		mID=id;
		mCount=count;
	}
}
