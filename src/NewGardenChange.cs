/*
 * Shows a talk bubble until the player taps it once, provided garden 4 is unlocked, and opens the
 * garden dialog on tap.
 */
using UnityEngine;

public class NewGardenChange : MonoBehaviour
{
    public Transform TalkChat;
    public TextMesh TapMeText;
    void OnEnable()
    {
        TapMeText.text = Singleton<GameText>.Instance.TAP_ME;
    }

    void Start()
    {
        // The flag is kept as the string "true" or "false", and a missing key reads as "false".
        if (PlayerPrefs.GetString("[NewGarden]IsTap", "false") == "false" && PlayerData.Current.gardens[4].isUnblock)
        {
            TalkChat.gameObject.SetActive(true);
        }
    }

    public void DoChange()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        MonoSingleton<SimulationInstanceBehaviour>.Instance.hideUI(false, true);
        // Written before the dialog opens, so the bubble stays hidden on every later Start.
        PlayerPrefs.SetString("[NewGarden]IsTap", "true");
        TalkChat.gameObject.SetActive(false);
        DialogGarden _dialog = AppManager.ShowDialog<DialogGarden>("prefabs/simulation/DialogGarden");
        // The UI hidden just above comes back only through this close callback.
        _dialog.Show(null, delegate ()
        {
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI(true);
        });
    }
}
