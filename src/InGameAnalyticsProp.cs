/*
 * Gathers per-match power-up usage, moves left and win/loss figures. The current map id is taken
 * from GameModel at construction, and ToDictionary flattens everything into named analytics
 * fields.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// In game analytics prop.
/// </summary>
[Serializable]
public class InGameAnalyticsProp  
{
    public  InGameAnalyticsProp()
    {
        MapId = GameModel.Instance.mapId;

    }

    public string MapId { get; set; }

    public int CatPawUsed { get; set; }

    public int CatGallopUsed { get; set; }

    public int CatAngelUsed { get; set; }

    public int MoreTurnUsed { get; set; }

    public int MoveLeft { get; set; }

    public int WinMatch3 { get; set; }

    public int LoseMatch3 { get; set; }

    public float WinLoseRatio { get; set; }

    /// <summary>
    /// Builds a new dictionary on each call. The keys are fixed analytics names that can differ
    /// from the property names, for example MoveLeft becomes "movesLeft", and the numbers are boxed
    /// as objects.
    /// </summary>
    public IDictionary<string, object> ToDictionary()
    {
        var data = new Dictionary<string, object>();
        data.Add("match3MapID", MapId);
        data.Add("catPawUsed", CatPawUsed);
        data.Add("catGallopUsed", CatGallopUsed);
        data.Add("catAngelUsed", CatAngelUsed);
        data.Add("moreTurnUsed", MoreTurnUsed);
        data.Add("movesLeft", MoveLeft);
        data.Add("winMatch3", WinMatch3);
        data.Add("loseMatch3", LoseMatch3);
        data.Add("winLoseRatio", WinLoseRatio);
        return data;
    }
}
