/*
 * Shows a countdown to the end of the current timed offer, updated once a second while enabled. It
 * hides itself when the offer is missing, bought or expired, and a click opens the offer dialog.
 */
using System;
using UnityEngine;

public class OfferButtonBehaviour : MonoBehaviour
{
    public static bool IsEngageValid = false;
    public TextMesh Time;

    private string _hours;
    private string _minutes;
    private string _seconds;

    private double _remainSeconds;
    public bool IsEngaging = false;
    void OnEnable()
    {
        // The first tick runs at once and then every second. OnDisable cancels it.
        InvokeRepeating("UpdateTime", 0, 1);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void UpdateTime()
    {
        if (GameConsts.TimeOffer == null || GameConsts.TimeOffer.IsBought)
        {
            gameObject.SetActive(false);
            return;
        }

        // A negative value means the offer has already ended.
        _remainSeconds = (GameConsts.TimeOffer.EndDate - DateTime.UtcNow).TotalSeconds;
        GameUtils.formatTimeHHMM((long)_remainSeconds, ref _hours, ref _minutes, ref _seconds, true);

        Time.text = string.Format("{0}:{1}:{2}", _hours, _minutes, _seconds);

        if (_remainSeconds <= 0)
        {
            // On expiry, a local offer is recorded as used and saved, and the button then hides.
            if (AnalyticManager.Instance.IsLocalOffer(GameConsts.TimeOffer.DecisionPoint))
            {
                GameConsts.UsedLocalOffer.Add(GameConsts.TimeOffer.OfferString);
                GameUtils.SaveUsedOffer();
            }

            gameObject.SetActive(false);
        }
    }

    private void OnMouseUpAsButton()
    {
        if (!IsEngaging && GameConsts.TimeOffer != null)
        {
            SimulationInstanceBehaviour.Instance.hideUI(false, true);
            DialogDDNAOffer aDialog = AppManager.ShowDialog<DialogDDNAOffer>("prefabs/simulation/DialogDDNAOffer");
            aDialog.transform.parent.SetParent(Camera.main.transform);
            aDialog.SetDialogData(GameConsts.TimeOffer, false);
            // While this is set, later clicks do not open the dialog again.
            IsEngaging = true;
        }
    }
}
