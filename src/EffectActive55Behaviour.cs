/*
 * A base pooled sphere that flies in world space toward any board object. On arrival it starts the
 * board's hit coroutine for that cell and returns itself to the pool. Subclasses reuse its fields
 * and trail setup but aim at candies in local space.
 */
using UnityEngine;

public class EffectActive55Behaviour : EffectBehaviour {
	/// <summary>
	/// Units per second passed to MoveTowards.
	/// </summary>
	protected float sphereMoveSpeed = 13;

	protected int mTargetCol;
	protected int mTargetRow;
    protected BoardObject target;
	protected Vector3 mDestination;

	protected TrailRenderer trail;
	protected Material[] materialArray;

	public virtual void returnToPool ()
    {
        EffectController.Instance.returnEffectActive55ToPool(this);
	}

	public override void Awake()
    {
		Init ();

		materialArray = new Material[1];
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = "effect";
		trail.sortingOrder = -1;
	}

	public virtual void InitNew(BoardObject obj, int id, int col, int row, string skin)
    {
		if(!isInited)
		{
			Init ();
			materialArray = new Material[1];
			trail = GetComponent<TrailRenderer>();
			trail.sortingLayerName = "effect";
			trail.sortingOrder = -1;
		}

        target = obj;
        mDestination = obj.transform.position;
		mTargetCol = col;
		mTargetRow = row;
		// Out-of-range ids fall back to material 0; for example -1, or an id equal to the list
		// count.
		if(id<0 || id >= GameInstanceBehaviour.Instance.materialList.Count)
		{
			id = 0;
		}
		materialArray[0] = GameInstanceBehaviour.Instance.materialList[id];
		trail.materials = materialArray;
		resetAnimation(false);
		setAnim("5_active_normal_"+skin,true);
	}

	protected override void Update ()
    {
		// Uses world position and smoothDeltaTime, unlike the subclasses, which use localPosition
		// and deltaTime.
		transform.position = Vector3.MoveTowards(transform.position, mDestination, sphereMoveSpeed * Time.smoothDeltaTime);
		
		if(transform.position == mDestination)
        {
            // Runs on the board rather than on this sphere, because the sphere is returned to the
            // pool in this same frame.
            BoardBehaviours.Instance.StartCoroutine(BoardBehaviours.Instance.WaitToHitObject(target,mTargetCol,mTargetRow));
			returnToPool();
		}
	}
}
