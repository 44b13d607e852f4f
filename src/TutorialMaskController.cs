/*
 * Switches every BlackEffect in blackEffectList on or off together; Start turns them all on, so
 * the mask shows as soon as the object starts.
 */
using UnityEngine;

public class TutorialMaskController : MonoBehaviour
{
    public BlackEffect[] blackEffectList;

    // Use this for initialization
    void Start()
    {
        turnOnBlack();
    }

    public void turnOnBlack()
    {
        for (int i = 0; i < blackEffectList.Length; i++)
        {
            blackEffectList[i].turnOn();
        }
    }

    public void turnOffBlack()
    {
        for (int i = 0; i < blackEffectList.Length; i++)
        {
            blackEffectList[i].turnOff();
        }
    }

}
