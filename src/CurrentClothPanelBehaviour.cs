/*
 * Empty MonoBehaviour: Start is defined but does nothing.
 */
using UnityEngine;

public class CurrentClothPanelBehaviour : MonoBehaviour
{
    #region - monobehaviour -
    void Start()
    {

    }
    #endregion
}
