/*
 * Two-by-two locket filling four board cells. The main object holds the anchor cell (col,row), and
 * three LocketPartBehaviour children claim (col+1,row), (col,row-1) and (col+1,row-1), forwarding
 * their hits here. Animation and HP text live on a separate fake Spine child offset over the
 * block, so the state overrides drive and watch the fake's clip. On unlock, free removes the parts
 * first, then clearMain collects the reward and sends the locket to gift2Transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Locket22Behaviour : Locket11Behaviour
{
    protected SpineAnimationBehaviour locketFake;

    protected List<LocketPartBehaviour> locketParts;

    protected Vector3 catchoutScale = new Vector3(0.5f, 0.5f, 0.5f);

    protected override void createTextMeshHP()
    {
        this.textMeshHP = this.locketFake.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>();
        this.textMeshHP.fontSize = 130;
        this.updateTextMeshHP();
    }

    /// <summary>
    /// locketFake is assigned before switchState, because switchState drives the fake's animation.
    /// </summary>
    protected virtual void createlocketFake()
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/puzzle/fakelocket22"));
        this.locketFake = gameObject.GetComponent<SpineAnimationBehaviour>();
        this.locketFake.Init();
        gameObject.transform.SetParent(base.transform);
        this.setlocketFakePosition(gameObject.transform);
        this.switchState(Locket11Behaviour.State.NORMAL);
    }

    protected virtual void setlocketFakePosition(Transform fake)
    {
        Vector3 localPosition = Vector3.zero;
        // Offsets the fake by half a tile on each axis. With a tile of 1 by 1 it sits at (0.5,
        // 0.5) from the anchor.
        localPosition.x += this.BoardInstance.boardTileW / 2f;
        localPosition.y += this.BoardInstance.boardTileH / 2f;
        fake.localPosition = localPosition;
    }

    protected virtual void createlocketParts(int col, int row)
    {
        this.locketParts = new List<LocketPartBehaviour>();
        this.createPart(col + 1, row);
        this.createPart(col, row - 1);
        this.createPart(col + 1, row - 1);
    }

    /// <summary>
    /// Each part spawns at the locket's origin and Init moves it to its own cell. The board entry
    /// points at the part's GameObject, so a hit on that cell reaches the part and is forwarded to
    /// this locket.
    /// </summary>
    protected void createPart(int col, int row)
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/puzzle/locketpart"));
        gameObject.transform.SetParent(base.transform);
        gameObject.transform.localPosition = Vector3.zero;
        LocketPartBehaviour component = gameObject.GetComponent<LocketPartBehaviour>();
        component.isBlock = true;
        component.Init(col, row);
        this.BoardInstance.setObjectInList(gameObject, col, row);
        this.locketParts.Add(component);
    }

    /// <summary>
    /// Reading mCol and mRow after Destroy works because Unity destroys objects at the end of the
    /// frame.
    /// </summary>
    protected void clearlocketParts()
    {
        for (int i = 0; i < this.locketParts.Count; i++)
        {
            UnityEngine.Object.Destroy(this.locketParts[i].gameObject);
            this.BoardInstance.setObjectInList(null, this.locketParts[i].mCol, this.locketParts[i].mRow);
        }
        this.locketParts.Clear();
    }

    protected void clearlocketFake()
    {
        UnityEngine.Object.Destroy(this.locketFake.gameObject);
        this.locketFake = null;
    }

    /// <summary>
    /// Same steps as the single locket's free, without the sound, aimed at gift2Transform.
    /// </summary>
    protected virtual void clearMain()
    {
        this.BoardInstance.collectReward(this.mID);
        this.BoardInstance.setObjectInList(null, this.mCol, this.mRow);
        this.BoardInstance.removeLocketFromList(this);
        GameInstanceBehaviour.Instance.switchToRunState();
        this.catchout(GameInstanceBehaviour.Instance.gift2Transform.position);
    }

    /// <summary>
    /// The part cells are emptied before clearMain empties the anchor cell and starts the fly-out.
    /// </summary>
    protected override void free()
    {
        Singleton<SoundController>.Instance.playSound(26);
        this.clearlocketParts();
        this.clearMain();
    }

    /// <summary>
    /// Unlike the base version, raises the fake's sorting order instead of this object's.
    /// </summary>
    protected override void catchout(Vector3 des)
    {
        Singleton<SoundController>.Instance.playSound(27);
        this.locketFake.changeSortingOrder(102);
        this.BoardInstance.locketCatchOutList.Add(base.gameObject);
        this.curvePath = new CurvePath();
        this.curvePath.setPoint(base.transform.position, des);
        this.timeCount = 0f;
        this.switchState(Locket11Behaviour.State.CATCHOUT);
    }

    protected override void switchState(Locket11Behaviour.State newstate)
    {
        switch (newstate)
        {
            case Locket11Behaviour.State.NORMAL:
                this.locketFake.setAnim("idle_lock", true, 0f);
                this.locketFake.resetAnimation(true);
                break;
            case Locket11Behaviour.State.HIT:
                this.locketFake.setAnim("idle_hit", false, 0f);
                this.locketFake.resetAnimation(true);
                break;
            case Locket11Behaviour.State.EXPLODE:
                this.locketFake.setAnim("idle_unclock", false, 0f);
                this.locketFake.resetAnimation(true);
                this.disableTextMeshHP();
                break;
        }
        this.state = newstate;
    }

    /// <summary>
    /// Does not call base.Init, and the trail renderer is taken from child 0 instead of this
    /// object. The fake must exist before createTextMeshHP, because the text is read from the fake.
    /// </summary>
    public override void Init(int id, int hp, int col, int row, string skin)
    {
        this.InitAction();
        this.isBlock = true;
        this.BoardInstance = (BoardLocketBehaviour)BoardBehaviours.Instance;
        this.mID = id;
        this.mHP = hp;
        this.mCol = col;
        this.mRow = row;
        this.currentSkin = skin;
        TrailRenderer component = base.transform.GetChild(0).GetComponent<TrailRenderer>();
        component.sortingLayerName = "candy";
        component.sortingOrder = 101;
        component.materials = new Material[]
        {
            GameInstanceBehaviour.Instance.giftMaterialList[1]
        };
        this.createlocketFake();
        this.createlocketParts(this.mCol, this.mRow);
        this.createTextMeshHP();
    }

    /// <summary>
    /// Both hit and explode timing follow the fake's clip, which is the one switchState starts.
    /// </summary>
    protected override void updateHitState()
    {
        if (this.locketFake.IsEndOfAnimation())
        {
            this.switchState(Locket11Behaviour.State.NORMAL);
        }
    }

    protected override void updateExplodeState()
    {
        if (this.locketFake.IsEndOfAnimation())
        {
            this.free();
        }
    }

    protected override void updateCatchOutState()
    {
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
}
