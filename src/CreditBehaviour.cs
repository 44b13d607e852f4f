/*
 * Shows the credits text in a dialog; a tap anywhere or the back key shows the simulation UI again
 * and deactivates the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditBehaviour : Dialog
{
    public Text credtiInfo;
    protected override void Init()
    {
        credtiInfo.text = Singleton<GameText>.Instance.creditInfo;
    }

    public void OnClikAnyWhere()
    {
        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);

        disable();
    }

    public override void OnTouchBackKey()
    {
        OnClikAnyWhere();
    }
}
