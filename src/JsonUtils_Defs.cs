/*
 * Plain data holders with public fields and no logic, grouping collect counts, IDs, spawn
 * settings, wave lists and board layouts; only CollectPiece has a constructor.
 */
using System.Collections.Generic;

public class NormalCollect
{
    public List<int> CollectID;
    public List<int> CollectNum;
}

public class CreamCollect
{
    public int CollectNum;
    public int SpawnNum;
    public int SpawnRate;
}

public class CupcakeCollect
{
    public int CollectNum;
}

public class CookieCollect
{
    public int CollectNum;
    public int SpawnLevel;
    public int SpawnNum;
    public int SpawnRate;
}

public class JamJarCollect
{
    public int CollectNum;
    public int InBoardJamCount;
    /// <summary>
    /// Each wave is a list of ints, so Waves is a list of those lists.
    /// </summary>
    public List<List<int>> Waves;
}

public class ChocolateCatCollect
{
    public enum Direction
    {
        UP,
        DOWN,
        LEFT,
        RIGHT
    }
    public UnityEngine.Vector2[] CatPositions;
    public int[] CatTypes;
    public Direction[] CatDirection;
    public int[][] JellyTiles;
}

public class CollectPiece
{
    public int CollectID;
    public int CollectNum;

    /// <summary>
    /// Builds one ID and count pair in a single step.
    /// </summary>
    public CollectPiece(int id, int num)
    {
        CollectID = id;
        CollectNum = num;
    }
}
