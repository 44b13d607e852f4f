/*
 * Holds ten public integer totals named after activities, in a plain class whose Serializable mark
 * lets all ten fields serialize with it.
 */
using System;
using UnityEngine;
using ArabicSupport;
using SmartLocalization;
using UnityEngine.SceneManagement;

[Serializable]
public class TotalValueItemsInMission 
{
    public int TapCat;
    public int EarnCoins;
    public int Fishing;
    public int FeedCats;
    public int Toy;
    public int Unbox;
    public int Collect;
    public int CollectPiece;
    public int CreatePiece;
    public int EarnStars;
}
