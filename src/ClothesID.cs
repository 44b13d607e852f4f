/// <summary>
/// One cloth a dress mission asks for, by the cloth's item id (as in the shop's item list).
/// </summary>
public class ClothesID
{
    public string ID;

    public ClothesID(string id)
    {
        ID = id;
    }
}
