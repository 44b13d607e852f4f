/// <summary>
/// Three power-up kinds from zero, unlike PowerUp whose members start at one.
/// </summary>
public enum TypeOfPowerUps
{
    CatPaw,
    CatAngle,
    CatGallob
}
