/*
 * Holds the cats of one garden at runtime. Init spawns a cat object for each entry of the garden's
 * saved catList and keeps them in meowList, which the other methods read or act on as a group.
 */
using System.Collections.Generic;
using UnityEngine;

public class GardenBehaviour : MonoBehaviour
{
    public int mIndex;
    public GardenInfo mInfo;
    public List<MeowBehaviour> meowList;
    public Transform MeowHolder;
    public Transform bound;

    public bool chatCyclestart;

    public void Init(int index, GardenInfo info)
    {
        mIndex = index;
        mInfo = info;
        meowList = new List<MeowBehaviour>();
        if (mInfo.catList != null)
        {
            GameObject meowPrefabs;
            foreach (KeyValuePair<int, MeowProperties> pair in mInfo.catList)
            {
                // The prefab path is built from the cat's rate in lower case and its prefab name;
                // each cat is placed at a random offset of up to 1 unit in x and y from the
                // garden's position.
                meowPrefabs = Instantiate(Resources.Load("prefabs/ai/meow/" + pair.Value.rate.ToString().ToLower() + "/" + pair.Value.prefabname)) as GameObject;
                MeowBehaviour meow = meowPrefabs.GetComponent<MeowBehaviour>();
                meow.transform.SetParent(MeowHolder);
                meow.LoadCatDataDelay(pair.Value);

                meow.SetRandomPosition(transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0));

                meowList.Add(meow );
            }
        }
    }

    /// <summary>
    /// Returns the largest TimeToHungry among the spawned cats, or 0 when there are none; values of
    /// 0 or below never replace the starting value.
    /// </summary>
    public long GetTimeToPushNotificationForHunryCats()
    {
        long result = 0;
        for (int i = 0; i < meowList.Count; i++)
        {
            long timeToHungry = meowList[i].meowProperties.TimeToHungry;
            if (timeToHungry > result)
            {
                result = timeToHungry;
            }
        }
        return result;
    }

    public int Capacity
    {
        get { return mInfo.mCapacity;}
        set { mInfo.mCapacity = value; }
    }

    /// <summary>
    /// The garden is full once the number of spawned cats reaches the capacity stored in mInfo.
    /// </summary>
    public bool IsFull()
    {
        return meowList.Count >= Capacity;
    }

    public void PauseAllMeow()
    {
        for (int i = 0; i < meowList.Count; i++)
        {
            meowList[i].Pause();
        }
    }

    /// <summary>
    /// Every cat is put into the stand state, whatever state it was in before the pause.
    /// </summary>
    public void ResumeAllMeow()
    {
        for (int i = 0; i < meowList.Count; i++)
        {
            meowList[i].GetStateMachine().ChangeState<MeowStandState>();
        }
    }
}
