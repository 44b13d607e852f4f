/*
 * Scene singleton that coordinates the power-up buttons in powerList. It hands each button its
 * list index and the description spot, tracks the selected button and shows its description,
 * toggles visibility and touch for all buttons, and fades a black overlay. It also runs an idle
 * alert cycle that plays each button's alert animation in turn. Buttons call back into it by index
 * while selecting and cancelling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PowerUpManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
    /// destruction.
    /// </summary>
    private static PowerUpManager mInstance;
    public List<BreakPiece> powerList;
    public Transform DescPosition;
    public Text DescTxt;
    public Image Black;
    [HideInInspector]
    public BreakPiece mPowerUpInSelect;
    public float TimeAlert;
    public float TimeBetween;
    public float TimeAnim;

    private int currentIndexAlert;
    private BreakPiece mPowerUpInAlert;

    private Coroutine alertCoroutine;

    private AnchorMultiResolution anchor;
    private Animator animator;

    public static PowerUpManager Instance
    {
        get { return PowerUpManager.mInstance; }
    }

    private Coroutine blackCoroutine;

    private Color tempColor;

    #region Init
    public void Init()
    {
        for (int i = 0; i < powerList.Count; i++)
        {
            // Buttons later pass this index to setPowerUpSelect and disableAllPowerUpExceptIndex,
            // so it must match list order.
            powerList[i].Init(DescPosition.localPosition, i);
        }
        currentIndexAlert = 0;
    }

    void Awake()
    {
        PowerUpManager.mInstance = this;
        animator = GetComponentInParent<Animator>();
        anchor = GetComponentInParent<AnchorMultiResolution>();
    }


    void Update()
    {
        // Reapplies the anchoring every frame.
        this.anchor.setAnchor();
    }

    public void OnDestroy()
    {
        PowerUpManager.mInstance = null;
        powerList = null;
    }
    #endregion

    #region BlackGround

    private void removeLastBlackCoroutine()
    {
        if (blackCoroutine != null)
        {
            StopCoroutine(blackCoroutine);
            blackCoroutine = null;
        }
    }
    public void turnOnBlack()
    {
        // Stopping the previous fade first leaves only one fade driving the overlay alpha.
        removeLastBlackCoroutine();
        blackCoroutine = StartCoroutine(updateBlackAlpha(Black, 0.7f));
    }

    public void turnOffBlack()
    {
        removeLastBlackCoroutine();
        blackCoroutine = StartCoroutine(updateBlackAlpha(Black, 0f));
    }

    IEnumerator updateBlackAlpha(Image spr, float desalpha)
    {
        while (spr.color.a != desalpha)
        {
            tempColor = spr.color;
            // Alpha moves by 2 per second, so a fade from 0 to 0.7 takes about 0.35 seconds.
            // MoveTowards lands exactly on the target, which ends the loop.
            tempColor.a = Mathf.MoveTowards(tempColor.a, desalpha, 2 * Time.smoothDeltaTime);
            spr.color = tempColor;
            yield return null;
        }
        blackCoroutine = null;
    }
    #endregion

    #region Description
    private void showDesc(string text)
    {
		DescTxt.gameObject.SetActive(true);
        DescTxt.font = FontManager.Instance.GetFont(FontType.ChaleOne);
        // An Arabic culture switches the description text to right alignment.
        if (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode == "ar")
        {
			DescTxt.alignment = TextAnchor.MiddleRight;
        }
        DescTxt.text = text;
    }
    public void hideDesc()
    {
		DescTxt.gameObject.SetActive(false);
    }
    #endregion

    #region OtherFuntion
    /// <summary>
    /// Waits TimeAlert, then alerts the first button. alertCoroutine always holds the current wait
    /// or animation stage, so stopAlertCoroutine can stop either one.
    /// </summary>
    public void startTrackAlert()
    {
        alertCoroutine = StartCoroutine(updateTimeCountAlert(TimeAlert));
        currentIndexAlert = 0;
    }

    public void stopAlertCoroutine()
    {
        if (alertCoroutine != null)
        {
            StopCoroutine(alertCoroutine);
            alertCoroutine = null;
        }
        // Returns a button caught mid-alert to idle.
        if (mPowerUpInAlert != null)
        {
            mPowerUpInAlert.resetAnimation();
            mPowerUpInAlert.setAnim("idle", true);
            mPowerUpInAlert = null;
        }
    }

    protected virtual void showAlert()
    {
        mPowerUpInAlert = powerList[currentIndexAlert];
        mPowerUpInAlert.alert();
        alertCoroutine = StartCoroutine(updateAlertAnim(mPowerUpInAlert, TimeAnim));
    }

    /// <summary>
    /// Example with three buttons, TimeAlert 10, TimeBetween 1 and TimeAnim 2: wait 10, button 0
    /// animates for 2, wait 1, button 1, wait 1, button 2, then wait 10 before starting again at
    /// button 0.
    /// </summary>
    private void endAlert(BreakPiece piece)
    {
        piece.resetAnimation();
        piece.setAnim("idle", true);
        float timecouter = TimeBetween;
        currentIndexAlert++;
        if (currentIndexAlert >= powerList.Count)
        {
            timecouter = TimeAlert;
            currentIndexAlert = 0;
        }
        alertCoroutine = StartCoroutine(updateTimeCountAlert(timecouter));
    }

    IEnumerator updateTimeCountAlert(float count)
    {
        yield return new WaitForSeconds(count);
        showAlert();
    }

    IEnumerator updateAlertAnim(BreakPiece piece, float count)
    {
        yield return new WaitForSeconds(count);
        endAlert(piece);
    }

    public void setPowerUpSelect(int index)
    {
        // Indexes past the end of the list leave the selection unchanged.
        if (index >= powerList.Count) return;
        mPowerUpInSelect = powerList[index];
        showDesc(mPowerUpInSelect.mDescription);
    }
    public void cancelPowerUpSelect()
    {
        this.mPowerUpInSelect = null;
    }
    public void disableAllPowerUpExceptIndex(int index)
    {
        for (int i = 0; i < powerList.Count; i++)
        {
            if (i != index)
            {
                powerList[i].gameObject.SetActive(false);
            }
        }
    }
    public void enableAllPowerUp()
    {
        for (int i = 0; i < powerList.Count; i++)
        {
            powerList[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// -1 (the default) means every button; any other value skips that index.
    /// </summary>
    public void disableTouchPowerUp(int exceptindex = -1)
    {
        for (int i = 0; i < powerList.Count; i++)
        {
            if (exceptindex == -1 || i != exceptindex)
            {
                powerList[i].disableTouch();
            }
        }
    }
    public void enableTouchPowerUp(int exceptindex = -1)
    {
        for (int i = 0; i < powerList.Count; i++)
        {
            if (exceptindex == -1 || i != exceptindex)
            {
                powerList[i].enableTouch();
            }
        }
    }

    public void CancelPowerUp()
    {
        // Cancels only after the cat paw has been used at least once, as recorded in the
        // HAS_USE_CAT_PAW preference.
        if (mPowerUpInSelect != null && PlayerPrefs.GetInt("HAS_USE_CAT_PAW", 0) != 0)
        {
            mPowerUpInSelect.cancel();
        }
    }

    public void ShowPowerUp(bool isShow)
    {
        // The animator flag is set to the inverse of isShow.
        animator.SetBool("Show", !isShow);
    }
    #endregion
}
