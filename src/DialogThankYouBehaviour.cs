/*
 * Shows a thank-you message with one OK button. OK or the back key closes the dialog and runs the
 * end action, or, with no end action, shows the simulation UI again when in that scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogThankYouBehaviour : Dialog
{
    protected override void Init()
    {
        base.Init();

        var desc = AppManager.SafeGetChildComponent<Text>(transform, 0, 0, 0);
        AppManager.SafeSetText(desc, Singleton<GameText>.Instance.TEXT_PREFAB_THANK_YOU_DESC);
        
        // The button label is a TextMesh, so it is set with the TextMesh helper instead of the UI
        // Text one.
        var title = AppManager.SafeGetChildComponent<TextMesh>(transform, 1, 2, 0);
        AppManager.SafeSetTextMesh(title, Singleton<GameText>.Instance.TEXT_DIALOG_OKAY);
    }

    public void OnTouchOkButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        hideWithAction(() => {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else if (GameUtils.IsInSimulationScene())
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            }
        });
    }

    public override void OnTouchBackKey()
    {
        OnTouchOkButton();
    }
}
