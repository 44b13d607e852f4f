/*
 * Three-by-three locket built on the two-by-two flow. Eight parts surround the anchor cell, the
 * fakelocket33 prefab is offset a full tile, and the HP text is larger. It uses the third gift
 * material and sends the reward to gift3Transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Locket33Behaviour : Locket22Behaviour
{
    protected override void createTextMeshHP()
    {
        this.textMeshHP = this.locketFake.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TextMesh>();
        this.textMeshHP.fontSize = 160;
        this.updateTextMeshHP();
    }

    /// <summary>
    /// One full tile on each axis reaches the centre of the middle cell of a 3x3 block.
    /// </summary>
    protected override void setlocketFakePosition(Transform fake)
    {
        Vector3 localPosition = Vector3.zero;
        localPosition.x += this.BoardInstance.boardTileW;
        localPosition.y += this.BoardInstance.boardTileH;
        fake.localPosition = localPosition;
    }

    /// <summary>
    /// The anchor itself is the main object. For anchor (2,5), parts go to (3,5), (4,5), (2,4),
    /// (3,4), (4,4), (2,3), (3,3) and (4,3).
    /// </summary>
    protected override void createlocketParts(int col, int row)
    {
        this.locketParts = new List<LocketPartBehaviour>();
        this.createPart(col + 1, row);
        this.createPart(col + 2, row);
        this.createPart(col, row - 1);
        this.createPart(col + 1, row - 1);
        this.createPart(col + 2, row - 1);
        this.createPart(col, row - 2);
        this.createPart(col + 1, row - 2);
        this.createPart(col + 2, row - 2);
    }

    protected override void createlocketFake()
    {
        GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("prefabs/puzzle/fakelocket33"));
        this.locketFake = gameObject.GetComponent<SpineAnimationBehaviour>();
        this.locketFake.Init();
        gameObject.transform.SetParent(base.transform);
        this.setlocketFakePosition(gameObject.transform);
        this.switchState(Locket11Behaviour.State.NORMAL);
    }

    protected override void clearMain()
    {
        this.BoardInstance.collectReward(this.mID);
        this.BoardInstance.setObjectInList(null, this.mCol, this.mRow);
        this.BoardInstance.removeLocketFromList(this);
        GameInstanceBehaviour.Instance.switchToRunState();
        this.catchout(GameInstanceBehaviour.Instance.gift3Transform.position);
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
    /// Follows Locket22's Init with giftMaterialList[2]. The virtual calls resolve to this class's
    /// fake prefab, offset, part grid and font size.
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
            GameInstanceBehaviour.Instance.giftMaterialList[2]
        };
        this.createlocketFake();
        this.createlocketParts(this.mCol, this.mRow);
        this.createTextMeshHP();
        this.catchoutScale = new Vector3(0.3f, 0.3f, 0.3f);
    }
}
