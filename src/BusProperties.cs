/// <summary>
/// A bus waiting in the garden with the match-three mode it takes the player to; an empty slot
/// (null) is a bus that is away until the next refresh.
/// </summary>
[System.Serializable]
public class BusProperties
{
    public int mode;

    public BusProperties(int mode)
    {
        this.mode = mode;
    }
}
