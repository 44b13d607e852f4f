using UnityEngine;

/// <summary>
/// A mission icon and the id the mission data gives it (MissionData.IDIcon and its special lists).
/// </summary>
[System.Serializable]
public class IDIcon
{
    public int ID;
    public Sprite Icon;
}
