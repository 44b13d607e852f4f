/*
 * Handles a multi-level cupcake that loses one level per hit. At level zero it leaves the board,
 * either by flying to a collect target or by being knocked off with physics. hit lowers _currLevel
 * and calls SwitchState, which starts the hit animation coroutine or CatchOut. CatchOut frees the
 * board cell and chooses FLY or KNOCKOUT, and Update drives only those two states each frame.
 * CookieBehaviour reuses this class and supplies its own animations, state guard and per-state
 * updates.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;


public class CupcakeBehaviour : BoardObject, IHitable, ICheckHit
{
    /// <summary>
    /// Declaration order fixes the integer values that CookieBehaviour uses to index its actions
    /// array.
    /// </summary>
    protected enum State
    {
        NORMAL,
        HIT,
        CATCHOUT,
        FLY,
        KNOCKOUT,
        MOVEDOWN,
        LANDING,
        GEN,
        SWAP,
        CROSS,
    }

    
    /// <summary>
    /// Remaining hit points: 0 triggers the catch-out, and values above 0 pick the idle and hit
    /// clips.
    /// </summary>
    protected int _currLevel;
    protected State _state;

    protected BoardBehaviours _boardInstance;
    protected CurvePath curvePath;
    /// <summary>
    /// Bezier parameter for the FLY path, running from 0 at the cell to 1 at the collect target.
    /// </summary>
    protected float timeCount;
    /// <summary>
    /// Handle of the running WaitParticle coroutine. updateCatchOut keeps being called every frame
    /// after the flight ends, and this handle makes it start the coroutine only once.
    /// </summary>
    private Coroutine waitCoroutine;

    private void Update()
    {
        if (_state == State.FLY)
        {
            updateCatchOut();
        }else if (_state == State.KNOCKOUT)
        {
            updateKnockout();
        }
    }

    #region Init Function
    public virtual void Init(int id, int col, int row, int level)
    {
        base.Init();
        isBlock = true;
        _boardInstance = BoardBehaviours.Instance;
        mID = id;
        mCol = col;
        mRow = row;
        _currLevel = level;

        SwitchState(State.NORMAL);
        PlayIdleAnim();
    }

    #endregion

    #region Public function
    public void hit()
    {
        // An ice cube absorbs the hit, and the level is left unchanged.
        if (iceCube != null)
        {
            iceCube.GetHit();
        }
        else
        {
            _currLevel--;
            // Reaching 0 removes the cupcake: a level 3 cupcake plays two HIT animations and
            // leaves on the third hit. A level already at 0 or below goes negative and nothing
            // else happens.
            if (_currLevel == 0)
            {
                SwitchState(State.CATCHOUT);
            }
            else if (_currLevel > 0)
            {
                SwitchState(State.HIT);
            }
        }
    }

    public override bool IsInNormalState()
    {
        if (iceCube != null)
        {
            return _state == State.NORMAL && iceCube.IsInIdleState();
        }
        return _state == State.NORMAL;
    }

    #endregion

    #region normal state function
    protected virtual void SwitchState(State state)
    {
        // The state is stored before the side effects, so PlayHitAnim and CatchOut see it; states
        // other than HIT and CATCHOUT only record the value.
        _state = state;
        switch (state)
        {
            case State.HIT:
                StartCoroutine(PlayHitAnim());
                break;
            case State.CATCHOUT:
                CatchOut();
                break;
        }
    }

    protected virtual void PlayIdleAnim()
    {
        resetAnimation(true);
        // Clip numbers rise as the level falls: level 6 shows cupcake0 and level 1 shows cupcake5.
        switch (_currLevel)
        {
            case 1:
                setAnim("cupcake5", true, 0);
                break;
            case 2:
                setAnim("cupcake4", true, 0);
                break;
            case 3:
                setAnim("cupcake3", true, 0);
                break;
            case 4:
                setAnim("cupcake2", true, 0);
                break;
            case 5:
                setAnim("cupcake1", true, 0);
                break;
            case 6:
                setAnim("cupcake0", true, 0);
                break;
        }
    }

    protected virtual IEnumerator PlayHitAnim()
    {
        Singleton<SoundController>.Instance.playSound(72);
        skeletonAnimation.skeleton.SetToSetupPose();
        skeletonAnimation.state.ClearTrack(0);
        // Cases use the level after hit lowered it, so a cupcake going from 4 to 3 plays
        // cupcake2_3, the clip between the cupcake2 and cupcake3 idles.
        switch (_currLevel)
        {
            case 5:
                setAnim("cupcake0_1", false, 0);
                break;
            case 4:
                setAnim("cupcake1_2", false, 0);
                break;
            case 3:
                setAnim("cupcake2_3", false, 0);
                break;
            case 2:
                setAnim("cupcake3_4", false, 0);
                break;
            case 1:
                setAnim("cupcake4_5", false, 0);
                break;
        }
        yield return new WaitUntil(() => { return IsEndOfAnimation(); });
        if (_currLevel > 0)
        {
            SwitchState(State.NORMAL);
        }
    }

    protected void CatchOut()
    {
        Transform desTransform = _boardInstance.GetDestinatonCollectTransform(mID);
        timeCount = 0;
        // The cell is freed and the object dropped from cross handling before either exit path, so
        // the board no longer holds it while it flies or falls.
        _boardInstance.setObjectInList(null, mCol, mRow);
        _boardInstance.removeBoardObjectFromCross(this);

        if (desTransform != null)
        {// collect reward, update ui
            changeSortingOrder(102);
            // The path runs from the current world position to the target, and updateCatchOut
            // walks it with timeCount.
            curvePath = new CurvePath();
            curvePath.setPoint(transform.position, desTransform.position);
            ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
            particle.Play();
            _boardInstance.collectReward(mID);
            
            SwitchState(State.FLY);
        }
        else
        {// knock out
            // Without a collect target, the side of the knock-off is a random 50/50 pick.
            if (GameUtils.randomPercent(50))
            {
                knockouttoright();
            }
            else
            {
                knockouttoleft();
            }
        }
    }

    protected void updateCatchOut()
    {
        // Once the path ends, the cupcake stays at its last point while WaitParticle hides it and
        // destroys it 0.5 s later.
        if (timeCount >= 1f)
        {
            changeSortingOrder(0);
            _boardInstance.updateRewardText();
            if(waitCoroutine == null)
            {
                waitCoroutine = StartCoroutine(WaitParticle());
            }
        }
        else
        {
            // timeCount grows by Time.smoothDeltaTime, so the flight lasts about one second
            // whatever the distance.
            timeCount += Time.smoothDeltaTime;
            Vector3 val = curvePath.CalculateBezierPoint(timeCount);
            transform.position = val;
        }
    }
    protected IEnumerator WaitParticle()
    {
        GetComponent<MeshRenderer>().enabled = false;
        ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
        particle.Stop();
        yield return new WaitForSeconds(0.5f);
        waitCoroutine = null;
        GameObject.Destroy(this.gameObject);
    }

    protected void knockouttoright()
    {
        changeSortingOrder(100);
        Vector2 knockForce = Vector2.zero;
        // Both components are random between 300 and 500; x points right here and left in
        // knockouttoleft, and AddForce applies the force once.
        knockForce.x = UnityEngine.Random.Range(300f, 500f);
        knockForce.y = UnityEngine.Random.Range(300f, 500f);
        knockout(knockForce);
    }
    protected void knockouttoleft()
    {
        changeSortingOrder(100);
        Vector2 knockForce = Vector2.zero;
        knockForce.x = -UnityEngine.Random.Range(300f, 500f);
        knockForce.y = UnityEngine.Random.Range(300f, 500f);
        knockout(knockForce);
    }
    protected void knockout(Vector2 knockForce)
    {
        Rigidbody2D r2d = GetComponent<Rigidbody2D>();
        // Turning off isKinematic hands the body to the physics simulation, so the added force
        // takes effect.
        r2d.isKinematic = false;

        r2d.AddForce(knockForce);
        SwitchState(State.KNOCKOUT);
    }

    protected void updateKnockout()
    {
        // The object is destroyed once its world y drops below minus the main camera's
        // orthographic size, the bottom edge of the view when the camera is centred on y = 0.
        if (transform.position.y < -UnityEngine.Camera.main.orthographicSize)
        {
            changeSortingOrder(0);
            GetComponent<Rigidbody2D>().isKinematic = true;
            Destroy(gameObject);
        }
    }
    #endregion
}
