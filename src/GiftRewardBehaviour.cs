/*
 * Plays a tappable gift as a Spine animation that moves through appear, idle, explode and
 * disconnect stages and reveals a reward sprite held on its first child. InitNew must run before
 * use. It fetches that child renderer once and restarts the gift at the appear clip. Update moves
 * appear to idle and explode to disconnect when each one-shot clip ends. OnMouseDown starts the
 * explosion, and a later tap hides the reward and sets the flag that IsEndOfReceiveGift returns.
 */
using UnityEngine;

public class GiftRewardBehaviour : SpineAnimationBehaviour
{
    int mID;
    string mAnim;
    int mCatID;

    bool endOfReceive = false;

    enum State
    {
        APPEAR,
        IDLE,
        EXPLODE,
        DISCONNECT,
    }

    SpriteRenderer childRenderer;
    State state;

    public bool IsEndOfReceiveGift()
    {
        return endOfReceive; 
    }

    /// <summary>
    /// Clip names are built from the animation prefix, so prefix "Box" with IDLE plays "Box_idle".
    /// DISCONNECT has no case, so the current clip is left alone and only the state value changes.
    /// </summary>
    void switchState(State newstate)
    {
        switch(newstate)
        {
            case State.APPEAR:
                setAnim(mAnim + "_appear", false);
                resetAnimation(true);
                break;
            case State.IDLE:
                setAnim(mAnim + "_idle", true);
                resetAnimation(true);
                break;
            case State.EXPLODE:
                childRenderer.enabled = true;
                setAnim(mAnim + "_explode", false);
                resetAnimation(true);
                break;
        }

        state = newstate;
    }

    public void InitNew(int id, string anim, int catid, Sprite reward)
    {
        if (!isInited)
        {
            Init();
            childRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        }

        mID = id;
        mAnim = anim;
        mCatID = catid;
        childRenderer.sprite = reward;
        childRenderer.enabled = false;
        endOfReceive = false;

        resetAnimation(true); 
        switchState(State.APPEAR);
    }

    void OnMouseDown()
    {
        // Taps before the explosion trigger it, and taps during or after it finish the gift.
        if (state == State.APPEAR || state == State.IDLE)
        {
            switchState(State.EXPLODE);
        }
        else
        {
            childRenderer.enabled = false;
            endOfReceive = true; 
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (state == State.APPEAR && IsEndOfAnimation())
        {
            switchState(State.IDLE);
        }
        else if (state == State.EXPLODE && IsEndOfAnimation())
        {
            switchState(State.DISCONNECT);
        }
    }


}
