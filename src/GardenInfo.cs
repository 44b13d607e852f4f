/*
 * Serializable record of one garden: its id, index, slot list, unlock flag, cats by key, and a
 * capacity that defaults to 5.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GardenInfo
{
    public string mID;
    public int mIndex;

    public string[] slotChild;//array of cat id in garden
    public bool isUnblock;
    public Dictionary<int, MeowProperties> catList;
    public int mCapacity = 5;//max 5 cats

    public GardenInfo(int index, string id, string[] childs, bool unblock, Dictionary<int, MeowProperties> catList, int capacity = 5)
    {
        mIndex = index;
        mID = id;
        slotChild = childs;
        isUnblock = unblock;
        this.catList = catList;
        mCapacity = capacity;
    }

    /// <summary>
    /// Same largest-TimeToHungry rule as GardenBehaviour, but over the saved cats; catList must not
    /// be null here, since foreach over null throws.
    /// </summary>
    public long GetTimeToPushNotificationForHunryCats()
    {
        long result = 0;
        foreach (KeyValuePair<int, MeowProperties> pair in catList)
        {
            long timeToHungry = pair.Value.TimeToHungry;
            if (timeToHungry > result)
            {
                result = timeToHungry;
            }
        }
        return result;
    }

}
