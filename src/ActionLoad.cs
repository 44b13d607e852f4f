/// <summary>
/// One row of the action sheet ("Sheet1"), every cell as written; MissionData parses it into
/// ActionItems. A column a row leaves out reads as empty.
/// </summary>
[System.Serializable]
public class ActionLoad
{
    public string idMission = string.Empty;
    public string activeGameObject = string.Empty;
    public string cameraMoveToGarden = string.Empty;
    public string Target = string.Empty;
}
