/*
 * Ladybug board creature that advances through numbered looping clips when hit and flies off
 * screen once its level passes 4. Update runs the delegate for the current state. HIT waits for
 * the hit clip to end and returns to NORMAL. FLY follows a Bezier curve to a random point just
 * outside a screen edge and then destroys the object. NORMAL and DISCONNECT have no per-frame
 * work. Init must run before Update, because it builds the fly corners, the action table and the
 * curve.
 */
using System;
using UnityEngine;

public class LadyBugBehaviour : SpineAnimationBehaviour
{
    private LadyBugBehaviour.State state;
	private Vector3[] flyPositions;
    private CurvePath curvePath;
    private Action[] actions;

    private int mCurrentLevel;

    private float timecount;

    public void Init(int level)
    {
		base.Init();
        this.InitFlyPosition();
        this.InitAction();
        this.mCurrentLevel = level;
        TrailRenderer component = base.GetComponent<TrailRenderer>();
        component.sortingLayerName = "effect";
        component.sortingOrder = 102;
        this.curvePath = new CurvePath();
        this.switchState(LadyBugBehaviour.State.NORMAL);
    }

    /// <summary>
    /// Builds four corners one unit beyond the camera rectangle, listed clockwise from top-left, so
    /// consecutive entries share a screen edge.
    /// </summary>
    private void InitFlyPosition()
    {
        float cameraWidth = GameModel.Instance.CameraWidth;
        float cameraHeight = GameModel.Instance.CameraHeight;
        this.flyPositions = new Vector3[4];
        int num = 0;
        this.flyPositions[num] = new Vector3(-cameraWidth / 2f - 1f, cameraHeight / 2f + 1f, 0f);
        num++;
        this.flyPositions[num] = new Vector3(cameraWidth / 2f + 1f, cameraHeight / 2f + 1f, 0f);
        num++;
        this.flyPositions[num] = new Vector3(cameraWidth / 2f + 1f, -cameraHeight / 2f - 1f, 0f);
        num++;
        this.flyPositions[num] = new Vector3(-cameraWidth / 2f - 1f, -cameraHeight / 2f - 1f, 0f);
    }

    private void InitAction()
    {
        Array values = Enum.GetValues(typeof(LadyBugBehaviour.State));
        this.actions = new Action[values.Length];
        // Only HIT and FLY get delegates; the null slots are skipped by Update.
        foreach (LadyBugBehaviour.State state in values)
        {
            switch (state)
            {
                case LadyBugBehaviour.State.HIT:
                    this.actions[(int)state] = new Action(this.updateHitState);
                    break;
                case LadyBugBehaviour.State.FLY:
                    this.actions[(int)state] = new Action(this.updateFlyState);
                    break;
            }
        }
    }

    /// <summary>
    /// Hits are ignored while flying. Each hit raises the level: level 3 becomes 4 and plays the
    /// hit clip, while level 4 becomes 5 and starts the flight.
    /// </summary>
    public void hit()
    {
        if (this.state == LadyBugBehaviour.State.FLY)
        {
            return;
        }
        this.mCurrentLevel++;
        if (this.mCurrentLevel <= 4)
        {
            this.switchState(LadyBugBehaviour.State.HIT);
        }
        else
        {
            this.fly();
        }
    }

    private void free()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void fly()
    {
        Singleton<SoundController>.Instance.playSound(29);
        base.transform.SetParent(BoardBehaviours.Instance.transform);
        this.changeSortingLayer("effect", 103);
        // Pairs a random corner with the next one, wrapping index 3 back to 0, and draws a point
        // inside the box they span. The two corners share one coordinate, so the target lies on
        // that edge. For example, index 1 pairs top-right with bottom-right, fixing x at w/2+1 and
        // randomising y.
        int num = UnityEngine.Random.Range(0, this.flyPositions.Length);
        Vector3 point;
        Vector3 point2;
        if (num == this.flyPositions.Length - 1)
        {
            point = this.flyPositions[num];
            point2 = this.flyPositions[0];
        }
        else
        {
            point = this.flyPositions[num];
            point2 = this.flyPositions[num + 1];
        }
        float num2 = Math.Min(point.x, point2.x);
        float num3 = Math.Max(point.x, point2.x);
        float num4 = Math.Min(point.y, point2.y);
        float num5 = Math.Max(point.y, point2.y);
        Vector3 point3 = Vector3.zero;
        point3.x = UnityEngine.Random.Range(num2, num3);
        point3.y = UnityEngine.Random.Range(num4, num5);
        this.curvePath.setPoint2(base.transform.position, point3);
        this.timecount = 0f;
        this.switchState(LadyBugBehaviour.State.FLY);
    }

    private void switchState(LadyBugBehaviour.State newstate)
    {
        switch (newstate)
        {
            case LadyBugBehaviour.State.NORMAL:
                // The clip name comes from the level, so level 2 loops "LadyBug2".
                base.setAnim("LadyBug" + this.mCurrentLevel, true, 0f);
                base.resetAnimation(true);
                break;
            case LadyBugBehaviour.State.HIT:
                Singleton<SoundController>.Instance.playSound(30);
                base.setAnim("LadyBug_Hit", false, 0f);
                base.resetAnimation(true);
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

    private void updateHitState()
    {
        if (base.IsEndOfAnimation())
        {
            this.switchState(LadyBugBehaviour.State.NORMAL);
        }
    }

    private void updateFlyState()
    {
        // The curve parameter advances at half the frame time, so the flight takes about two
        // seconds to reach 1.
        this.timecount += Time.smoothDeltaTime / 2f;
        Vector3 vector = this.curvePath.CalculateBezierPoint(this.timecount);
        // The heading is the step from the current position to the next curve point, measured
        // before moving. 57.29578 converts radians to degrees, and the -90 offset lines the
        // sprite's up axis along the path.
        Vector3 vector2 = vector - base.transform.position;
        float num = Mathf.Atan2(vector2.y, vector2.x) * 57.29578f;
        base.transform.localRotation = Quaternion.Euler(0f, 0f, num - 90f);
        base.transform.position = vector;
        if (this.timecount >= 1f)
        {
            this.free();
        }
    }

    private enum State
    {
        NORMAL,
        HIT,
        FLY,
        DISCONNECT
    }
}
