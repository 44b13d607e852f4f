/*
 * Single-cell locked gift that counts down hit points shown on a TextMesh and, once opened, flies
 * to a gift slot. Init records id, HP and cell, styles the trail, builds the action table and
 * shows the HP. hit lowers HP and switches between HIT and EXPLODE, and Update runs the current
 * state's delegate. After the unlock clip ends, free collects the reward, clears the board cell
 * and the locket list entry, then catchout sends the object along a curve to gift1Transform. The
 * object is destroyed on arrival.
 */
using System;
using UnityEngine;

public class Locket11Behaviour : LocketBehaviour, IHitable, ICheckHit
{
    protected Locket11Behaviour.State state;

    /// <summary>
    /// Tuning values set on the component. CatchOutSpeed also changes at runtime while the fly-out
    /// accelerates.
    /// </summary>
    public float DropSpeed;

    public float Acceleration;

    public float MaxSpeed;

    public float CatchOutSpeed;

    protected int mHP;

    protected TextMesh textMeshHP;

    protected Action[] actions;

    protected BoardLocketBehaviour BoardInstance;

    protected CurvePath curvePath;

    protected float timeCount;

    protected virtual void createTextMeshHP()
    {
        // Depends on the prefab layout: the text sits at child path 0, 0, 1 under this transform.
        this.textMeshHP = base.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>();
        this.textMeshHP.fontSize = 60;
        this.updateTextMeshHP();
    }

    protected void updateTextMeshHP()
    {
        this.textMeshHP.text = this.mHP.ToString();
    }

    protected void disableTextMeshHP()
    {
        this.textMeshHP.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resting and mid-hit lockets both count as normal; EXPLODE and CATCHOUT do not.
    /// </summary>
    public override bool IsInNormalState()
    {
        return this.state == Locket11Behaviour.State.NORMAL || this.state == Locket11Behaviour.State.HIT;
    }

    public virtual void Init(int id, int hp, int col, int row, string skin)
    {
		base.Init();
        this.isBlock = true;
        this.InitAction();
        this.mID = id;
        this.mHP = hp;
        this.mCol = col;
        this.mRow = row;
        this.currentSkin = skin;
        // The cast throws InvalidCastException if the board singleton is not a
        // BoardLocketBehaviour.
        this.BoardInstance = (BoardLocketBehaviour)BoardBehaviours.Instance;
        TrailRenderer component = base.GetComponent<TrailRenderer>();
        component.sortingLayerName = "candy";
        component.sortingOrder = 101;
        component.materials = new Material[]
        {
            GameInstanceBehaviour.Instance.giftMaterialList[0]
        };
        // switchState runs before createTextMeshHP, which works only because the NORMAL branch
        // never touches textMeshHP.
        this.switchState(Locket11Behaviour.State.NORMAL);
        this.createTextMeshHP();
    }

    protected virtual void InitAction()
    {
        // NORMAL and DISCONNECT get no delegate, so Update does nothing in those states.
        Array values = Enum.GetValues(typeof(Locket11Behaviour.State));
        this.actions = new Action[values.Length];
        foreach (Locket11Behaviour.State state in values)
        {
            switch (state)
            {
                case Locket11Behaviour.State.HIT:
                    this.actions[(int)state] = new Action(this.updateHitState);
                    break;
                case Locket11Behaviour.State.EXPLODE:
                    this.actions[(int)state] = new Action(this.updateExplodeState);
                    break;
                case Locket11Behaviour.State.CATCHOUT:
                    this.actions[(int)state] = new Action(this.updateCatchOutState);
                    break;
            }
        }
    }

    /// <summary>
    /// Runs when the unlock clip ends. The cell and the list entry are cleared before the flight
    /// starts, so the board no longer holds this object at its cell while it moves.
    /// </summary>
    protected virtual void free()
    {
        Singleton<SoundController>.Instance.playSound(26);
        this.BoardInstance.collectReward(this.mID);
        this.BoardInstance.setObjectInList(null, this.mCol, this.mRow);
        this.BoardInstance.removeLocketFromList(this);
        GameInstanceBehaviour.Instance.switchToRunState();
        this.catchout(GameInstanceBehaviour.Instance.gift1Transform.position);
    }

    /// <summary>
    /// Hits at zero HP are ignored, so EXPLODE starts at most once. With HP 2, the first hit leaves
    /// 1 and plays the hit clip, and the second leaves 0 and starts the unlock clip. A hit during
    /// HIT does not restart the clip.
    /// </summary>
    public void hit()
    {
        if (this.mHP <= 0)
        {
            return;
        }
        this.mHP--;
        this.updateTextMeshHP();
        if (this.mHP <= 0)
        {
            Singleton<SoundController>.Instance.playSound(28);
            this.switchState(Locket11Behaviour.State.EXPLODE);
        }
        else
        {
            Singleton<SoundController>.Instance.playSound(34);
            if (this.state != Locket11Behaviour.State.HIT)
            {
                this.switchState(Locket11Behaviour.State.HIT);
            }
        }
    }

    protected virtual void catchout(Vector3 des)
    {
        Singleton<SoundController>.Instance.playSound(27);
        this.BoardInstance.locketCatchOutList.Add(base.gameObject);
        this.changeSortingOrder(102);
        this.curvePath = new CurvePath();
        this.curvePath.setPoint(base.transform.position, des);
        this.timeCount = 0f;
        this.switchState(Locket11Behaviour.State.CATCHOUT);
    }

    /// <summary>
    /// Raises DropSpeed by Acceleration per second until it reaches MaxSpeed, then clamps it there.
    /// </summary>
    private void updateDropSpeed()
    {
        if (this.DropSpeed < this.MaxSpeed)
        {
            this.DropSpeed += this.Acceleration * Time.smoothDeltaTime;
        }
        else
        {
            this.DropSpeed = this.MaxSpeed;
        }
    }

    protected virtual void switchState(Locket11Behaviour.State newstate)
    {
        switch (newstate)
        {
            case Locket11Behaviour.State.NORMAL:
                base.setAnim("idle_lock", true, 0f);
                base.resetAnimation(true);
                break;
            case Locket11Behaviour.State.HIT:
                base.setAnim("idle_hit", false, 0f);
                base.resetAnimation(true);
                break;
            case Locket11Behaviour.State.EXPLODE:
                base.setAnim("idle_unclock", false, 0f);
                base.resetAnimation(true);
                this.disableTextMeshHP();
                break;
        }
        this.state = newstate;
    }

    private void Update()
    {
        Action action = this.actions[(int)this.state];
        if (action != null)
        {
            action();
        }
    }

    protected virtual void updateHitState()
    {
        if (base.IsEndOfAnimation())
        {
            this.switchState(Locket11Behaviour.State.NORMAL);
        }
    }

    protected virtual void updateExplodeState()
    {
        if (base.IsEndOfAnimation())
        {
            this.free();
        }
    }

    protected virtual void updateCatchOutState()
    {
        // Speed grows by 0.5 per second each second, and the curve parameter grows by speed times
        // frame time. With CatchOutSpeed 1 and a 0.02 s frame, speed becomes 1.01 and timeCount
        // gains about 0.0202. At 1 the reward text refreshes and the object is destroyed.
        this.CatchOutSpeed += 0.5f * Time.smoothDeltaTime;
        this.timeCount += this.CatchOutSpeed * Time.smoothDeltaTime;
        base.transform.position = this.curvePath.CalculateBezierPoint(this.timeCount);
        if (this.timeCount >= 1f)
        {
            Singleton<SoundController>.Instance.playSound(25);
            this.BoardInstance.updateRewardText();
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    protected enum State
    {
        NORMAL,
        HIT,
        EXPLODE,
        CATCHOUT,
        DISCONNECT
    }
}
