/*
 * Builds one level's collection goals from a parsed data dictionary. The constructor first turns
 * the tile grid into an int board, then fills each optional goal type (normal, cream, cupcake,
 * cookie, jam jar, chocolate cat) from its own key; the cream and jam jar counts also scan the
 * board. SetupCollect then turns the built goals into CollectPieces, capped at three, and nulls
 * any special goal that did not fit, so callers treat a null goal field as absent.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BakingModel
{
    /// <summary>
    /// Cap on the number of goal pieces; SetupCollect fills the slots in a fixed priority order and
    /// rejects the rest.
    /// </summary>
    const int MAX_COLLECT_TYPE = 3;
    /// <summary>
    /// Piece IDs for the special goals; normal goals use candy type IDs from GameModel instead.
    /// </summary>
    const int COLLECT_CREAM = 13;
    const int COLLECT_CUPCAKE = 14;
    const int COLLECT_JAMJAR = 15;
    const int COLLECT_CHOCOLATECAT = 16;
    const int COLLECT_COOKIE = 17;
    public string Reward = string.Empty;
    public List<CollectPiece> CollectPieces = new List<CollectPiece>();
    public CreamCollect Cream;
    public JamJarCollect Jamjar;
    public ChocolateCatCollect ChocolateCat;
    public CookieCollect Cookie;
    private NormalCollect Normal;
    private CupcakeCollect Cupcake;

    public BakingModel(Dictionary<string, object> data)
    {
        // Reward and tiles are read with the indexer, so both keys must exist. The other keys go
        // through TryGetValue, which yields null when a key is absent, and each Get method treats
        // null as no goal.
        Reward = data["Reward"] as string;

        // The board is parsed first because the cream and jam jar goals count tiles on it.
        var board = GetBoard(data["tiles"] as List<object>);

        object collects;
        data.TryGetValue("Normal", out collects);
        GetNormalCollect((Dictionary<string, object>)collects);

        data.TryGetValue("Cream", out collects);
        GetCreamCollect((Dictionary<string, object>)collects, board);

        data.TryGetValue("Cupcake", out collects);
        GetCupcakeCollect((Dictionary<string, object>)collects, board);

        data.TryGetValue("Cookie", out collects);
        GetCookieCollect((Dictionary<string, object>)collects);

        data.TryGetValue("Jamjar", out collects);
        GetJamjarCollect((List<object>)collects, board);

        data.TryGetValue("ChocolateCat", out collects);
        object jellies;
        data.TryGetValue("jellies", out jellies);
        GetChocolateCatCollect((List<object>)collects, (List<object>)jellies);

        // Must run last, because it reads every goal built above.
        SetupCollect();
    }

    /// <summary>
    /// Drops the first three decimal digits of IDs longer than three digits: 1005 becomes "5" and
    /// returns 5, while 17 is returned unchanged. Board cells are compared with GameModel tile
    /// types through this value.
    /// </summary>
    private int GetTrueID(int id)
    {
        String realId = id.ToString();
        if (realId.Count() > 3)
        {
            realId = realId.Substring(3);
            return Int32.Parse(realId);
        }
        else
        {
            return id;
        }
    }

    /// <summary>
    /// Copies the nested list of rows into a jagged array, converting each cell with
    /// Convert.ToInt32; rows may differ in length.
    /// </summary>
    int[][] GetBoard(List<object> mapTiles)
    {
        var tiles = mapTiles.ToArray();

        var board = new int[tiles.Length][];

        for (int i = 0; i < tiles.Length; i++)
        {
            var row = tiles[i] as List<object>;

            board[i] = new int[row.Count];

            for (int k = 0; k < row.Count; k++)
            {
                board[i][k] = Convert.ToInt32(row[k]);
            }
        }
        return board;
    }

    void GetNormalCollect(Dictionary<string, object> collect)
    {
        if (collect != null && collect.Count > 0)
        {
            // Each entry of CollectNum becomes one goal with its own randomly picked candy type.
            var amounts = collect["CollectNum"] as List<object>;
            Normal = new NormalCollect();
            Normal.CollectID = new List<int>();
            Normal.CollectNum = new List<int>();
            // Works on a copy of the available types and removes each pick, so no two normal goals
            // share a type. For example, types {1,2,3} with two amounts give two distinct types.
            var leftoverCandyTypes = new List<int>(GameModel.Instance.candyTypeList);
            int index = 0;
            for (int i = 0; i < amounts.Count; i++)
            {
                index = UnityEngine.Random.Range(0, leftoverCandyTypes.Count);
                Normal.CollectID.Add(leftoverCandyTypes[index]);
                Normal.CollectNum.Add(Convert.ToInt16(amounts[i]));
                leftoverCandyTypes.RemoveAt(index);
            }
        }
    }
    void GetCreamCollect(Dictionary<string, object> collect, int[][] board)
    {
        if (collect != null && collect.Count > 0)
        {
            Cream = new CreamCollect();

            // The cream goal is SpawnNum plus one for every feed tile already on the board.
            Cream.SpawnNum = Convert.ToInt16(collect["SpawnNum"]);

            int feedTileCount = 0;
            for (int r = 0; r < board.GetLength(0); r++)
            {
                for (int c = 0; c < board[r].GetLength(0); c++)
                {
                    // Plain feed tiles and feed tiles inside a trap both count.
                    if (GetTrueID(board[r][c]) == GameModel.Instance.TILE_TYPE_FEED || GetTrueID(board[r][c]) == GameModel.Instance.TILE_TYPE_FEED_IN_TRAP)
                    {
                        feedTileCount++;
                    }
                }
            }

            // Example: SpawnNum 5 with 3 feed tiles gives a goal of 8.
            Cream.CollectNum = Cream.SpawnNum + feedTileCount;

            Cream.SpawnRate = Convert.ToInt16(collect["SpawnRate"]);
        }
    }

    void GetCupcakeCollect(Dictionary<string, object> collect, int[][] board)
    {
        if (collect != null && collect.Count > 0)
        {
            Cupcake = new CupcakeCollect();

            Cupcake.CollectNum = Convert.ToInt16(collect["CollectNum"]);
        }
    }

    void GetCookieCollect(Dictionary<string, object> collect)
    {
        if (collect != null && collect.Count > 0)
        {
            Cookie = new CookieCollect();

            Cookie.CollectNum = Convert.ToInt16(collect["CollectNum"]);
            Cookie.SpawnNum = Convert.ToInt16(collect["SpawnNum"]);
            Cookie.SpawnRate = Convert.ToInt16(collect["SpawnRate"]);
            Cookie.SpawnLevel = Convert.ToInt16(collect["SpawnLevel"]);

            // SpawnLevel is clamped to 0..2, so 5 becomes 2 and -1 becomes 0.
            if (Cookie.SpawnLevel < 0) Cookie.SpawnLevel = 0;
            else if (Cookie.SpawnLevel > 2) Cookie.SpawnLevel = 2;
        }
    }

    void GetJamjarCollect(List<object> collects, int[][] board)
    {
        // The Jamjar value is a list of wave entries, each a dictionary holding a Wave list of jam
        // values.
        if (collects != null && collects.Count > 0)
        {
            int jamJarInBoardCount = 0;
            for (int r = 0; r < board.GetLength(0); r++)
            {
                for (int c = 0; c < board[r].GetLength(0); c++)
                {
                    if (GetTrueID(board[r][c]) == GameModel.Instance.TILE_TYPE_BAKING_JAMJAR) jamJarInBoardCount++;
                }
            }

            Jamjar = new JamJarCollect();
            Jamjar.InBoardJamCount = jamJarInBoardCount;

            Jamjar.Waves = new List<List<int>>();
            int jamWaveCount = 0;
            for (int i = 0; i < collects.Count; i++)
            {
                var wave = collects[i] as Dictionary<string, object>;

                var jams = wave["Wave"] as List<object>;
                var jamWave = new List<int>();

                for (int j = 0; j < jams.Count; j++)
                {
                    jamWave.Add(Convert.ToInt16(jams[j]));
                    // Counts every jam across all waves, not the number of waves.
                    jamWaveCount++;
                }

                Jamjar.Waves.Add(jamWave);
            }

            // Example: 2 jam jars on the board plus waves [1,2] and [3] give 2 + 3 = 5.
            Jamjar.CollectNum = jamJarInBoardCount + jamWaveCount;
        }
    }

    void GetChocolateCatCollect(List<object> collects, List<object> jellies)
    {
        // Cats also need the jelly grid; without it no cat goal is built, even when cats are
        // listed.
        if (collects != null && collects.Count > 0 && jellies != null)
        {
            ChocolateCat = new ChocolateCatCollect();

            ChocolateCat.CatPositions = new Vector2[collects.Count];
            ChocolateCat.CatTypes = new int[collects.Count];
            ChocolateCat.CatDirection = new ChocolateCatCollect.Direction[collects.Count];

            for (int i = 0; i < collects.Count; i++)
            {
                var cat = (Dictionary<string, object>)collects[i];

                // Stored as (column, row), so x is the column and y is the row.
                ChocolateCat.CatPositions[i] = new Vector2(Convert.ToInt16(cat["Col"]), Convert.ToInt16(cat["Row"]));
                ChocolateCat.CatTypes[i] = Convert.ToInt16(cat["Type"]);
                switch (cat["Direction"] as string)
                {
                    case "down": ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.DOWN; break;
                    case "left": ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.LEFT; break;
                    case "right": ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.RIGHT; break;
                    // Any direction other than down, left or right, including a missing value,
                    // becomes UP.
                    default: ChocolateCat.CatDirection[i] = ChocolateCatCollect.Direction.UP; break;
                }
            }

            var mapJellies = jellies.ToArray();

            ChocolateCat.JellyTiles = new int[mapJellies.Length][];

            for (int i = 0; i < mapJellies.Length; i++)
            {
                var row = mapJellies[i] as List<object>;

                ChocolateCat.JellyTiles[i] = new int[row.Count];

                for (int k = 0; k < row.Count; k++)
                {
                    ChocolateCat.JellyTiles[i][k] = Convert.ToInt16(row[k]);
                }
            }
        }
    }

    /// <summary>
    /// Priority follows the order below: normal goals, then cream, cupcake, cookie, jam jar and
    /// chocolate cat. Example: two normal goals plus cream and cookie keep cream as the third piece
    /// and set Cookie to null.
    /// </summary>
    void SetupCollect()
    {
        CollectPiece piece;
        if (Normal != null)
        {
            // Normal entries beyond the cap are left out of CollectPieces, but Normal itself is
            // not cleared.
            for (int i = 0; i < Normal.CollectID.Count; i++)
            {
                piece = new CollectPiece(Normal.CollectID[i], Normal.CollectNum[i]);
                AddPieceToCollectPieces(piece);
            }
        }

        if (Cream != null)
        {
            piece = new CollectPiece(COLLECT_CREAM, Cream.CollectNum);
            if (!AddPieceToCollectPieces(piece)) Cream = null;
        }

        if (Cupcake != null)
        {
            piece = new CollectPiece(COLLECT_CUPCAKE, Cupcake.CollectNum);
            if (!AddPieceToCollectPieces(piece)) Cupcake = null;
        }

        if (Cookie != null)
        {
            piece = new CollectPiece(COLLECT_COOKIE, Cookie.CollectNum);
            if (!AddPieceToCollectPieces(piece)) Cookie = null;
        }

        if (Jamjar != null)
        {
            piece = new CollectPiece(COLLECT_JAMJAR, Jamjar.CollectNum);
            if (!AddPieceToCollectPieces(piece)) Jamjar = null;
        }

        if (ChocolateCat != null)
        {
            // The cat goal count is the number of cats listed.
            piece = new CollectPiece(COLLECT_CHOCOLATECAT, ChocolateCat.CatPositions.Length);
            if (!AddPieceToCollectPieces(piece)) ChocolateCat = null;
        }
    }

    /// <summary>
    /// Returns false once three pieces are held; callers use that result to null the rejected goal.
    /// </summary>
    bool AddPieceToCollectPieces(CollectPiece piece)
    {
        if (CollectPieces == null) CollectPieces = new List<CollectPiece>();

        if (CollectPieces.Count < MAX_COLLECT_TYPE)
        {
            CollectPieces.Add(piece);
            return true;
        }
        else return false;
    }
}
