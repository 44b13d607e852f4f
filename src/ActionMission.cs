/*
 * Runs scripted mission actions for the seasonal special mission, which is currently only the Xmas
 * event. Awake hides the targets of actions the player has already completed. DoAction then plays
 * a timed sequence for a new action: it blocks input, closes the mission HUD, moves the camera,
 * shows the target and a popup, and finally records and saves the action's id. All event-specific
 * work goes through xmasManager. Every dispatch method does nothing unless MissionData has a
 * special mission loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionMission : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so only the most recently woken component is reachable here.
    /// </summary>
    public static ActionMission Instance;

    [Header("Controller")]
    [SerializeField] private XmasManager xmasManager;

    void Awake()
    {
        Instance = this;
        ReloadItem();
    }

    /// <summary>
    /// For each action item whose IdMission is in the player's completed list, hides its target.
    /// Without this, completed targets would reappear on every reload.
    /// </summary>
    private void ReloadItem()
    {
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            switch (MissionData.Instance.SpecialMission)
            {
                case SpecialMission.Xmas:
                    for (int i = 0; i < MissionData.Instance.ActionItems.Count; i++)
                    {
                        for (int j = 0; j < PlayerData.Current.actionCompleted.Count; j++)
                        {
                            if (PlayerData.Current.actionCompleted[j] == MissionData.Instance.ActionItems[i].IdMission)
                            {
                                xmasManager.ActiveGameObject(MissionData.Instance.ActionItems[i].Target, false);
                                // Stops scanning the completed list once a match is found; a
                                // duplicated id would still only hide the target once.
                                break;
                            }
                        }
                    }
                    break;
            }
        }
    }

    public void MoveCameraToGarden(int gardenId)
    {
        if (gardenId < 0)
            return;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.MoveToGarden(gardenId);
    }

    /// <summary>
    /// Ignores negative ids and ids that are already completed. Otherwise it runs the first action
    /// item with a matching IdMission; an unknown id does nothing.
    /// </summary>
    public void DoAction(int id)
    {
        if (id < 0)
            return;
        for (int i = 0; i < PlayerData.Current.actionCompleted.Count; i++)
        {
            if (PlayerData.Current.actionCompleted[i] == id)
                return;
        }

        ActionItems itemActive = null;

        for (int i = 0; i < MissionData.Instance.ActionItems.Count; i++)
        {
            if (MissionData.Instance.ActionItems[i].IdMission == id)
            {
                itemActive = MissionData.Instance.ActionItems[i];
                break;
            }
        }

        if (itemActive != null)
        {
            StartCoroutine(DoActionFollow(itemActive));
        }
    }

    /// <summary>
    /// If the item both moves the camera and activates its target, the popup appears after 2.5 +
    /// 0.5 + 2 + 3 = 8 seconds. The raycast blocker keeps input off for the whole sequence.
    /// </summary>
    IEnumerator DoActionFollow(ActionItems item)
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        MissionHud.Instance.OnTouchBackKey();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.gameObject.SetActive(true);
        if (item.MoveToIdGarden > -1)
        {
            DoMoveCamera(item.MoveToIdGarden);
            yield return new WaitForSeconds(2f);
        }

        if (item.IsActiveGameObject)
        {
            DoActiveGameObject(item.Target);
            yield return new WaitForSeconds(3);
        }

        DoShowPopup();

        // Waits one frame after the popup before input is unblocked and the completion is stored.
        yield return null;

        MonoSingleton<SimulationInstanceBehaviour>.Instance.dialogPreventRayCast.gameObject.SetActive(false);
        // The id is added only at the end, so it counts as completed in DoAction only after the
        // whole sequence has run; Save persists it.
        PlayerData.Current.actionCompleted.Add(item.IdMission);
        PlayerData.Save();
    }

    public void DoShowPopup()
    {
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            switch (MissionData.Instance.SpecialMission)
            {
                case SpecialMission.Xmas:
                    xmasManager.ShowPopUp();
                    break;
            }
        }
    }

    private void DoMoveCamera(int id)
    {
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            switch (MissionData.Instance.SpecialMission)
            {
                case SpecialMission.Xmas:
                    xmasManager.MovingCameraToGarden(id);
                    break;
            }
        }
    }

    private void DoActiveGameObject(string target)
    {
        if (MissionData.Instance.IsLoadSpecialMission)
        {
            switch (MissionData.Instance.SpecialMission)
            {
                case SpecialMission.Xmas:
                    xmasManager.ActiveGameObject(target, true);
                    break;
            }
        }
    }
}
