/*
 * This variant of the 53 fusion uses the explode animation set, its own pool and EffectActive54
 * spheres, which give each target power 4. The casting, waiting and explosion sequence is
 * inherited unchanged.
 */
using UnityEngine;

public class EffectFusion54Behaviour : EffectFusion53Behaviour
{
    public override void Awake()
    {
        Init();
        InitAction();
        BoardInstance = BoardBehaviours.Instance;
        mFusionAnim = "5_GodCat_explode";
        timedelay = 0.1f;
    }

    public override void InitNew(int id, int col, int row)
    {
        if (!isInited)
        {
            Init();
            InitAction();
            BoardInstance = BoardBehaviours.Instance;
            mFusionAnim = "5_GodCat_explode";
            timedelay = 0.1f;
        }
        mID = id;
        mCol = col;
        mRow = row;
        isEffectFinishMove = false;
        HaveSetAlpha = false;
        switchState(State.APPEAR);
    }

    protected override void free()
    {
        // Returns to the 54 pool; explodeProcess calls this once every sphere has been released.
        EffectController.Instance.returnEffectFusion54ToPool(this);
    }

    protected override void createEffectSphere(CandyBehaviour candy, int sourcecol, int sourcerow, int targetcol, int targetrow)
    {
        Singleton<SoundController>.Instance.playSound(32);
        // Stored in the base list typed EffectActive53Behaviour; its overridden returnToPool sends
        // it back to the 54 pool.
        EffectActive54Behaviour effectSphere = EffectController.Instance.retrieveEffectActive54FromPool();
        effectSphere.transform.SetParent(BoardInstance.transform);
        effectSphere.transform.localPosition = BoardInstance.getBoardPositionWithColRow(sourcecol, sourcerow);
        effectSphere.gameObject.SetActive(true);
        effectSphere.InitNew(candy, targetcol, targetrow);
        effectList.Add(effectSphere);
    }
}
