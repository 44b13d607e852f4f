/// <summary>
/// Cat clothes enum.
/// This enum tells the slot and position where the clothes we are going to try on belong
/// </summary>

public enum MeowSlot
{
    /// <summary>
    /// Members take values 0 to 11 by position, so reordering renumbers them.
    /// </summary>
    Neck, Head, Face, Wings_V_1, Wings_V_2, Wings_V2_1, Wings_V2_2, Wings_I_1, Wings_H_1, Wings_X_1, Wings_X_2, Treeonpot
}
