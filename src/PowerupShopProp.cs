/*
 * Serializable record for one powerup shop entry: a title and description plus three buy options,
 * where Num, ItemDesc and Price with the same suffix form one option.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PowerupShopProp
{
    //Title Desc Nums Desc Price
    public string Title { get; set; }
    public string Desc { get; set; }
    public int Num1 { get; set; }
    public string ItemDesc1 { get; set; }
    public int Price1 { get; set; }
    public int Num2 { get; set; }
    public string ItemDesc2 { get; set; }
    public int Price2 { get; set; }
    public int Num3 { get; set; }
    public string ItemDesc3 { get; set; }
    public int Price3 { get; set; }
}
