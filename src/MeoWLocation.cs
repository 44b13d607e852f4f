/// <summary>
/// Where a cat lives; every place is shown as the zen garden for now (MeowProperties.Location).
/// </summary>
public enum MeoWLocation
{
	GARDEN,
	KITCHEN
}
