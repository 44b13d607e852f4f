/*
 * Moves a line effect from its start toward a destination and hits the board cells it passes. A
 * caller picks a direction with one of the InitEffectLine methods and queues cells with
 * addHitList. Each frame, Update moves the object at a rising speed and runs that direction's
 * check, which hits the front queued cell once the line has crossed it. When the object reaches
 * the destination, free clears the queue, resets rotation and scale, and returns it to
 * EffectController's line pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectLineBehaviour : EffectBehaviour
{
    private EffectLineBehaviour.Direction direction;

    /// <summary>
    /// Cells are consumed from the front, and each frame only element 0 is tested and at most one
    /// entry is removed, so entries must be queued in the order the line reaches them.
    /// </summary>
    private List<EffectLineParam> hitList = new List<EffectLineParam>();

    private float lineMoveSpeed;

    /// <summary>
    /// Speed grows by 30 units per second each frame until it reaches 20, so full speed comes after
    /// about 20/30 ≈ 0.67 s.
    /// </summary>
    private float lineMoveAccleration = 30f;

    private float lineMoveMax = 20f;

    private Vector3 mDestination;

    /// <summary>
    /// Set once the queue empties so Update stops running the direction check, which reads
    /// hitList[0] and needs a non-empty list.
    /// </summary>
    private bool isFinishHitList;

    protected BoardBehaviours BoardInstance;

    private Action[] actions;

    /// <summary>
    /// A leftward line crosses a cell once its local x drops below the cell's x. The comparison
    /// uses localPosition, so mPosition has to be in the same parent space.
    /// </summary>
    private void checkLeftHitList()
    {
        EffectLineParam effectLineParam = this.hitList[0];
        if (base.transform.localPosition.x < effectLineParam.mPosition.x)
        {
            this.checkObjectHit(effectLineParam.mCol, effectLineParam.mRow);
            this.hitList.RemoveAt(0);
        }
        if (this.hitList.Count == 0)
        {
            this.isFinishHitList = true;
        }
    }

    /// <summary>
    /// The other checks differ only in axis and sign: TOP tests y greater, RIGHT tests x greater
    /// and DOWN tests y less.
    /// </summary>
    private void checkTopHitList()
    {
        EffectLineParam effectLineParam = this.hitList[0];
        if (base.transform.localPosition.y > effectLineParam.mPosition.y)
        {
            this.checkObjectHit(effectLineParam.mCol, effectLineParam.mRow);
            this.hitList.RemoveAt(0);
        }
        if (this.hitList.Count == 0)
        {
            this.isFinishHitList = true;
        }
    }

    private void checkRightHitList()
    {
        EffectLineParam effectLineParam = this.hitList[0];
        if (base.transform.localPosition.x > effectLineParam.mPosition.x)
        {
            this.checkObjectHit(effectLineParam.mCol, effectLineParam.mRow);
            this.hitList.RemoveAt(0);
        }
        if (this.hitList.Count == 0)
        {
            this.isFinishHitList = true;
        }
    }

    private void checkBotHitList()
    {
        EffectLineParam effectLineParam = this.hitList[0];
        if (base.transform.localPosition.y < effectLineParam.mPosition.y)
        {
            this.checkObjectHit(effectLineParam.mCol, effectLineParam.mRow);
            this.hitList.RemoveAt(0);
        }
        if (this.hitList.Count == 0)
        {
            this.isFinishHitList = true;
        }
    }

    private void checkObjectHit(int col, int row)
    {
        this.BoardInstance.checkHit(col, row);
    }

    public void addHitList(EffectLineParam param)
    {
        this.hitList.Add(param);
    }

    protected override void free()
    {
        this.hitList.Clear();
        base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        base.transform.localScale = this.mOriginalScale;
        EffectController.Instance.returnEffectLineToPool(this);
    }

    /// <summary>
    /// Builds a delegate table indexed by the Direction's integer value, so Update dispatches with
    /// one array lookup. This relies on the enum values running 0 to 3.
    /// </summary>
    private void InitAction()
    {
        Array values = Enum.GetValues(typeof(EffectLineBehaviour.Direction));
        this.actions = new Action[values.Length];
        foreach (EffectLineBehaviour.Direction direction in values)
        {
            switch (direction)
            {
                case EffectLineBehaviour.Direction.LEFT:
                    this.actions[(int)direction] = new Action(this.checkLeftHitList);
                    break;
                case EffectLineBehaviour.Direction.TOP:
                    this.actions[(int)direction] = new Action(this.checkTopHitList);
                    break;
                case EffectLineBehaviour.Direction.RIGHT:
                    this.actions[(int)direction] = new Action(this.checkRightHitList);
                    break;
                case EffectLineBehaviour.Direction.DOWN:
                    this.actions[(int)direction] = new Action(this.checkBotHitList);
                    break;
            }
        }
    }

    public override void Awake()
    {
        this.Init();
        this.InitAction();
        this.mOriginalScale = base.transform.localScale;
        this.BoardInstance = BoardBehaviours.Instance;
    }

    /// <summary>
    /// Speed restarts at zero, and the 1.3 multiplier applies to the original scale restored by
    /// free. The clip loops because reaching the destination, not the end of the animation, ends
    /// this effect.
    /// </summary>
    private void InitNew(string anim)
    {
        if (!this.isInited)
        {
            this.Init();
            this.InitAction();
            this.mOriginalScale = base.transform.localScale;
            this.BoardInstance = BoardBehaviours.Instance;
        }
        this.lineMoveSpeed = 0f;
        base.transform.localScale *= 1.3f;
        this.isFinishHitList = false;
        base.resetAnimation(false);
        base.setAnim(anim, true, 0f);
    }

    public void InitEffectLineRight(int col, int row, Vector3 des)
    {
        this.InitNew("4activ_horizon");
        Vector3 localScale = base.transform.localScale;
        // Negating x mirrors the horizontal clip so it faces right. free restores the unmirrored
        // scale.
        localScale.x = -localScale.x;
        base.transform.localScale = localScale;
        this.mDestination = des;
        this.direction = EffectLineBehaviour.Direction.RIGHT;
    }

    public void InitEffectLineLeft(int col, int row, Vector3 des)
    {
        this.InitNew("4activ_horizon");
        this.mDestination = des;
        this.direction = EffectLineBehaviour.Direction.LEFT;
    }

    public void InitEffectLineDown(int col, int row, Vector3 des)
    {
        this.InitNew("4activ_vetical");
        this.mDestination = des;
        this.direction = EffectLineBehaviour.Direction.DOWN;
    }

    public void InitEffectLineTop(int col, int row, Vector3 des)
    {
        this.InitNew("4activ_vetical");
        // Turning the vertical clip 180 degrees makes it face upward; free resets the rotation.
        base.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
        this.mDestination = des;
        this.direction = EffectLineBehaviour.Direction.TOP;
    }

    protected override void Update()
    {
        // MoveTowards never overshoots, so the position eventually reaches mDestination and the
        // equality check below can fire.
        base.transform.position = Vector3.MoveTowards(base.transform.position, this.mDestination, this.lineMoveSpeed * Time.smoothDeltaTime);
        if (this.lineMoveSpeed < this.lineMoveMax)
        {
            this.lineMoveSpeed += this.lineMoveAccleration * Time.smoothDeltaTime;
        }
        else
        {
            this.lineMoveSpeed = this.lineMoveMax;
        }
        if (!this.isFinishHitList)
        {
            Action action = this.actions[(int)this.direction];
            action();
        }
        if (base.transform.position == this.mDestination)
        {
            this.free();
        }
    }

    private enum Direction
    {
        LEFT,
        TOP,
        RIGHT,
        DOWN
    }
}
