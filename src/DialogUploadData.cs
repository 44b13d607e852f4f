/*
 * Runs a small state machine for a notice dialog asking the player to switch games. The public
 * Init stores the link, title and message; the protected Init override resets to BEGIN, which
 * shows that message or a default one and arms the button to call UploadData. The button calls
 * whatever btnUploadAction holds; UploadData moves to UPLOADING, which disables it. FAILED re-arms
 * it for a retry, and SUCCESS hides the dialog, opens the stored link and destroys the parent
 * object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DialogUploadData : Dialog
{
    System.Action btnUploadAction;
    public Text TitleText;
    public Text MessageText;
    public Text UploadButtonText;
    public Button UploadButton;
    UploadState _state;
    string _url;
    string _title;
    string _message;
    public void Init(string url, string title, string message)
    {
        this._url = url;
        this._title = title;
        this._message = message;
        // An empty or null title keeps the prefab's text.
        if(!string.IsNullOrEmpty(_title))
        {
            TitleText.text = title;
        }
        
    }
    protected override void Init()
    {
        base.Init();
        SwitchState (UploadState.BEGIN);
    }
    void SwitchState(UploadState newState)
    {
        _state = newState;
        switch (_state)
        {
            case UploadState.BEGIN:
                // _message is read when BEGIN is entered, so the public Init must have stored it
                // by then to replace the default text.
                if (string.IsNullOrEmpty(this._message))
                {
                    MessageText.text = "We will stop supporting this game soon, please switch to the new FancyCats game.";
                }
                else
                {
                    MessageText.text = this._message;
                }
                UploadButtonText.text ="Switch";
                UploadButton.interactable = true;
                btnUploadAction = UploadData;
                break;
            case UploadState.UPLOADING:
                MessageText.text = "Uploading current game data, please wait a moment...";
                UploadButton.interactable = false;
                // Dims the button label to 80% alpha; FAILED restores full alpha.
                UploadButtonText.color = new Color(1,1,1,0.8f);
                break;
            case UploadState.FAILED:
                MessageText.text = Singleton<GameText>.Instance.TEXT_TRANSFER_UP_FAILED;
                UploadButtonText.text =Singleton<GameText>.Instance.TEXT_RETRY;
                UploadButton.interactable = true;
                btnUploadAction = UploadData;
                UploadButtonText.color = new Color(1, 1, 1, 1);
                break;
            case UploadState.SUCCESS:
                hideWithAction(delegate
                {
                    DownloadNewGame();

                    MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
                    Destroy(transform.parent.gameObject);
                });
                break;
        }
    }
    public void OnTouchUploadButton()
    {
        // btnUploadAction is assigned on entering BEGIN or FAILED.
        btnUploadAction();
    }
    enum UploadState
    {
        BEGIN,
        UPLOADING,// if uploading, then no interactible
        FAILED, // after failed then show message
        SUCCESS// totally done
    }
    void UploadData()
    {
        SwitchState (UploadState.UPLOADING);
    }
    private void DownloadNewGame()
    {
        // Nothing is opened when no link was given.
        if (!string.IsNullOrEmpty(_url))
        {
            Application.OpenURL(_url);
        }
    }
    public override void OnTouchCloseButton()
    {
        hideWithAction(delegate
        {
            // Closing destroys the whole parent object before restoring the UI.
            Destroy(transform.parent.gameObject);
            MonoSingleton<SimulationInstanceBehaviour>.Instance.showUI();
        });
    }
}
