/*
 * Static entry points: SaveDataToICloud serializes PlayerData.Current to JSON with
 * Newtonsoft.Json, GetDataFromICloud returns an empty string, and Synchronize returns false.
 */
using UnityEngine;
using Newtonsoft.Json;

public class ICloudSync : MonoBehaviour
{
    public static void SaveDataToICloud()
    {

        string data = JsonConvert.SerializeObject(PlayerData.Current);



    }

    public static string GetDataFromICloud()
    {

        return string.Empty;

    }

    public static void ListenChangeNotification()
    {


    }

    public static bool Synchronize()
    {

        return false;

    }
}
