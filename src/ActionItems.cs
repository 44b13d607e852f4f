/// <summary>
/// What happens in the garden when a special mission with this action id is claimed: an optional
/// camera move to a garden (-1 for none) and an optional reveal of the named decoration target.
/// </summary>
public class ActionItems
{
    public int IdMission;
    public bool IsActiveGameObject;
    public int MoveToIdGarden;
    public string Target;
}
