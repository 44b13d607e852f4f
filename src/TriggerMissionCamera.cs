/*
 * Acts as a brief photo trigger: on each enable it stays active for 0.2 seconds and records
 * cat-tagged objects whose colliders enter it. It then deactivates itself and posts one
 * OnTookPhoto event per recognized cat state, plus a GiantCats event for each cat under the big
 * effect. The list is cleared after posting, so each activation reports only its own window.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerMissionCamera : MonoBehaviour
{
    private List<GameObject> games = new List<GameObject>();

    /// <summary>
    /// A sleeping cat under the big effect posts two events, SleepingCat then GiantCats; a cat in
    /// an unlisted state posts only GiantCats, if that applies.
    /// </summary>
    private void ListTrigger()
    {
        for(int i = 0; i < games.Count; i++)
        {
            if(games[i].tag == "cat")
            {
                var meow = games[i].GetComponent<MeowBehaviour>();
                switch (meow.meowState)
                {
                    case MeowState.Sleep:
                        EventDispatcher.Instance.PostEvent(EventID.OnTookPhoto, MissionValue.TookPhotoType.SleepingCat);
                        break;
                    case MeowState.Eating:
                        EventDispatcher.Instance.PostEvent(EventID.OnTookPhoto, MissionValue.TookPhotoType.EattingCat);
                        break;
                    case MeowState.Chase:
                        EventDispatcher.Instance.PostEvent(EventID.OnTookPhoto, MissionValue.TookPhotoType.ChasingCat);
                        break;
                    case MeowState.Starving:
                        EventDispatcher.Instance.PostEvent(EventID.OnTookPhoto, MissionValue.TookPhotoType.hungryCat);
                        break;
                    case MeowState.Talk:
                        EventDispatcher.Instance.PostEvent(EventID.OnTookPhoto, MissionValue.TookPhotoType.TalkingCat);
                        break;
                    default:
                        break;
                }

                if(meow.underBigEffect)
                {
                    EventDispatcher.Instance.PostEvent(EventID.OnTookPhoto, MissionValue.TookPhotoType.GiantCats);
                }
            }
        }
        games.Clear();
    }

    private void OnEnable()
    {
        // Invoke by method name; this 0.2-second delay is the whole capture window.
        Invoke("Disable", 0.2f);
    }
    private void Disable()
    {
        gameObject.SetActive(false);
        ListTrigger();
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (gameObject.activeSelf && col.gameObject.tag == "cat")
        {
            games.Add(col.gameObject);
        }
    }
}
