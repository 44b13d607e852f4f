/*
 * Drives a data-transfer dialog with five panels, one visible at a time, and tracks which one in
 * _state. Init shows the old-device panel and immediately starts sending a code that GetMD5Hash
 * derives from PlayerData. With no network the upload-failed panel is shown instead, and
 * UploadSuccess shows the code to the player. The new-device path takes a code from an input,
 * requests data for it, and on failure shows the download-failed panel with a second input for
 * retrying. DownloadSuccess destroys the persistent objects and reloads the first scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;

public class DialogTransferDataBehaviour : Dialog
{
    public Transform PanelButton;
    public Transform PanelNew;
    public Transform PanelOld;
    public Transform PanelDownFailed;
    public Transform PanelUpFailed;

    public Text Title;
    public Text OutputManual;
    public Text InputManual;
    public Text DownFailed;
    public Text UpFailed;
    public Text CurrentGame;
    public Text NewGame;

    public Button BtnOldDevice;
    public Button BtnNewDevice;
    public Button BtnRestoreData;
    public Button BtnRetryUp;
    public Button BtnRetryDown;

    public Text CodeOutput;
    public InputField CodeInput1;
    public InputField CodeInput2;

    /// <summary>
    /// Tracks which panel is showing; the full-feature close handler uses it to decide whether to
    /// step back or close.
    /// </summary>
    private enum State
    {
        BUTTON = 0
        ,OLD
        ,NEW
        ,UPFAILED
        ,DOWNFAILED
    }
    private State _state;

#region Awake and Start functions
    /// <summary>
    /// Labels are set in Awake, before Init toggles any panel.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        Title.text = Singleton<GameText>.Instance.TEXT_TRANSFER_DATA_TITLE;
        OutputManual.text = Singleton<GameText>.Instance.TEXT_TRANSFER_CODE_OUTPUT;
        InputManual.text = Singleton<GameText>.Instance.TEXT_TRANSFER_CODE_INPUT;
        DownFailed.text = Singleton<GameText>.Instance.TEXT_TRANSFER_DOWN_FAILED;
        UpFailed.text = Singleton<GameText>.Instance.TEXT_TRANSFER_UP_FAILED;
        NewGame.text = Singleton<GameText>.Instance.TEXT_TRANSFER_NEW_GAME;
        CurrentGame.text = Singleton<GameText>.Instance.TEXT_TRANSFER_CURRENT_GAME;
        BtnRestoreData.GetComponentInChildren<Text>().text = Singleton<GameText>.Instance.TEXT_TRANSFER_RESTORE;
        BtnRetryDown.GetComponentInChildren<Text>().text = Singleton<GameText>.Instance.TEXT_RETRY;
        BtnRetryUp.GetComponentInChildren<Text>().text = Singleton<GameText>.Instance.TEXT_RETRY;
    }

    protected override void Init()
    {
        base.Init();

        // Panel visibility is reset before the upload starts, so only the old-device panel shows
        // while it runs.
        PanelButton.gameObject.SetActive(false);
        PanelNew.gameObject.SetActive(false);
        PanelOld.gameObject.SetActive(true);
        PanelDownFailed.gameObject.SetActive(false);
        PanelUpFailed.gameObject.SetActive(false);
        // The code instructions stay hidden until UploadSuccess fills in the code.
        OutputManual.gameObject.SetActive(false);

        OnTouchOldDevice();
    }
#endregion

#region Class event function
    public void OnTouchOldDevice()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            UploadFailed();
        }
        else
        {
            // Both choice buttons stay locked while an upload is pending; stepping back to the
            // button panel unlocks them.
            BtnOldDevice.interactable = false;
            BtnNewDevice.interactable = false;
            // The hash of the current player data serves as the transfer code.
            SendDataToHost(GetMD5Hash());
        }
    }

    public void OnTouchNewDevice()
    {
        PanelButton.gameObject.SetActive(false);
        PanelNew.gameObject.SetActive(true);
        CodeInput1.text = string.Empty;
        BtnRestoreData.interactable = true;
        _state = State.NEW;
    }

    public void OnTouchApply()
    {
        // An empty code or no network goes straight to the download-failed panel without sending a
        // request.
        if (!string.IsNullOrEmpty(CodeInput1.text) && Application.internetReachability != NetworkReachability.NotReachable)
        {
            BtnRestoreData.interactable = false;
            GetDataFromHost(CodeInput1.text);
        }
        else
        {
            DownloadFailed();
        }
    }
    public override void OnTouchCloseButton()
    {
        Singleton<SoundController>.Instance.playButtonSound();
        hideWithAction(() => {
            destroy();
            if (mEndAction != null)
            {
                mEndAction();
            }
            else
            {
                MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
            }
        });
    }
    /// <summary>
    /// From BUTTON it closes the dialog the same way OnTouchCloseButton does. From any other state
    /// it returns to the button panel, unlocks both choice buttons and sets BUTTON.
    /// </summary>
    public void OnTouchCloseButton_FullFeature()
    {
        switch (_state)
        {
            case State.BUTTON:

                Singleton<SoundController>.Instance.playButtonSound();
                hideWithAction(() => {
                    destroy();
                    if (mEndAction != null)
                    {
                        mEndAction();
                    }
                    else
                    {
                        MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
                    }
                });
                break;
            case State.OLD:
            case State.NEW:
            case State.UPFAILED:
            case State.DOWNFAILED:
                BtnOldDevice.interactable = true;
                BtnNewDevice.interactable = true;
                PanelButton.gameObject.SetActive(true);
                PanelOld.gameObject.SetActive(false);
                PanelNew.gameObject.SetActive(false);
                PanelDownFailed.gameObject.SetActive(false);
                PanelUpFailed.gameObject.SetActive(false);
                _state = State.BUTTON;
                break;
        }
    }

    /// <summary>
    /// The back key closes the dialog from any panel; it does not step back like the full-feature
    /// close.
    /// </summary>
    public override void OnTouchBackKey()
    {
        OnTouchCloseButton();
    }
#endregion

#region Upload the data
    private void SendDataToHost(string hash)
    {
    }
    private void UploadFailed()
    {
        PanelUpFailed.gameObject.SetActive(true);
        PanelButton.gameObject.SetActive(false);
        PanelNew.gameObject.SetActive(false);
        PanelOld.gameObject.SetActive(false);
        PanelDownFailed.gameObject.SetActive(false);
        BtnRetryUp.interactable = true;
        // The retry button is re-enabled here; RetryUp disables it while a retry is pending.
        _state = State.UPFAILED;
    }
    private void UploadSuccess(string hash)
    {
        PanelOld.gameObject.SetActive(true);
        PanelUpFailed.gameObject.SetActive(false);
        PanelButton.gameObject.SetActive(false);
        PanelNew.gameObject.SetActive(false);
        PanelDownFailed.gameObject.SetActive(false);
        _state = State.OLD;
        // The hash becomes the code the player copies to the other device.
        CodeOutput.text = hash;
        OutputManual.gameObject.SetActive(true);
    }
    public void RetryUp()
    {
        // Without a network nothing happens, and the retry button stays enabled.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SendDataToHost(GetMD5Hash());
            BtnRetryUp.interactable = false;
        }
    }
#endregion

#region Download the data
    
    private void GetDataFromHost(string userID)
    {
    }
    private void DownloadFailed()
    {
        PanelUpFailed.gameObject.SetActive(false);
        PanelButton.gameObject.SetActive(false);
        PanelNew.gameObject.SetActive(false);
        PanelOld.gameObject.SetActive(false);
        PanelDownFailed.gameObject.SetActive(true);
        // The retry field is cleared; RetryDown reads its code from this field, not from the first
        // input.
        CodeInput2.text = string.Empty;
        BtnRetryDown.interactable = true;
        _state = State.DOWNFAILED;
    }
    private void DownloadSuccess()
    {
        StartCoroutine(ReloadPlayerData());
    }
    public void RetryDown()
    {
        // Needs both a network and a non-empty code in the retry field; otherwise the tap does
        // nothing.
        if (Application.internetReachability != NetworkReachability.NotReachable && !string.IsNullOrEmpty(CodeInput2.text))
        {
            GetDataFromHost(CodeInput2.text);
            BtnRetryDown.interactable = false;
        }
    }
    #endregion

    #region Administrator
    private IEnumerator ReloadPlayerData()
    {
        // Objects with this tag survive scene loads, so they are destroyed first and reloading
        // scene 0 starts without them.
        GameObject[] GameObjects = GameObject.FindGameObjectsWithTag("DontDestroyOnload");
        for (int i = 0; i < GameObjects.Length; i++)
        {
            Destroy(GameObjects[i]);
        }
        // Destroy takes effect at the end of the frame, so the one-second wait lets it finish
        // before the scene loads.
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene(0);
    }
    private string GetMD5Hash()
    {
        string returnResult = string.Empty;
        // The whole PlayerData is serialized to JSON, so any change to it produces a different
        // code.
        string PlayerDataString = JsonConvert.SerializeObject(PlayerData.Current);
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            byte[] result = md5.ComputeHash(Encoding.UTF8.GetBytes(PlayerDataString));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, giving 32 characters for the 16-byte
                // digest.
                sb.Append(result[i].ToString("x2"));
            }
            // Only the first 12 hex characters are kept, which covers the first 6 bytes of the
            // digest.
            returnResult = sb.ToString().Substring(0, 12);
        }
        return returnResult;
    }
    #endregion
}
