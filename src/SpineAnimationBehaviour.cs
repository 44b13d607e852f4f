/*
 * Wraps a Spine SkeletonAnimation on the same object for playback, skins, colour and renderer
 * sorting. Init must run first, since it fetches the SkeletonAnimation and MeshRenderer and
 * creates the event table the other methods use; isInited makes it run only once. Spine's start,
 * end, complete and event callbacks are hooked onto the animation state, either in Init or, if the
 * state does not exist yet, in resetAnimation. Those callbacks keep an end-of-animation flag for
 * polling, call onCompleteAnim, and dispatch named Spine events to actions registered with
 * setEventAction.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;
using Event = Spine.Event;
using AnimationState = Spine.AnimationState;

public class SpineAnimationBehaviour : MonoBehaviour
{
    [HideInInspector]
    public SkeletonAnimation skeletonAnimation;

    private MeshRenderer meshRenderer = null;
    /// <summary>
    /// Cleared when an animation starts or the animation is reset, and set when Spine reports an
    /// end.
    /// </summary>
    private bool isEndOfAnimation = false;

    [HideInInspector]
    public System.Action onCompleteAnim;

    public bool isInited;
    public bool isAutoDisableSpine;

    private Dictionary<string, UnityEngine.Events.UnityAction> eventAction;
    /// <summary>
    /// True while the callbacks are attached to the current state; cleared by resetAnimation so a
    /// new state gets them.
    /// </summary>
    private bool eventCallbackInited;

    public void changeSortingLayerName(string layername)
    {
        meshRenderer.sortingLayerName = layername;
    }

    public void changeSortingOrder(int order)
    {
        meshRenderer.sortingOrder = order;
    }

    public int getSortingOrder()
    {
        return meshRenderer.sortingOrder;
    }

    public void changeSortingLayer(string layername, int order)
    {
        meshRenderer.sortingLayerName = layername;
        meshRenderer.sortingOrder = order;
    }

    public void setEventAction(string eventname, UnityEngine.Events.UnityAction action)
    {
        // Dictionary.Add throws on a name that is already registered; call clearEventAction before
        // registering it again.
        eventAction.Add(eventname, action);
    }

    public void clearEventAction()
    {
        eventAction.Clear();
    }

    public bool HaveEventAction()
    {
        return eventAction.Count > 0;
    }

    void OnStartAnimation(AnimationState state, int trackIndex)
    {
        isEndOfAnimation = false;
    }

    void OnCompleteAnimation(AnimationState state, int trackIndex, int loopCount)
    {
        // Runs on every completion, which for a looping animation means once per loop.
        if (onCompleteAnim != null)
            onCompleteAnim();
    }

    void OnEndAnimation(AnimationState state, int trackIndex)
    {
        isEndOfAnimation = true;
    }

    void OnEventAnimation(AnimationState state, int trackIndex, Event e)
    {
        // Events are matched by their string form, which must equal the name given to
        // setEventAction.
        if (eventAction.ContainsKey(e.ToString()))
        {
            eventAction[e.ToString()]();
        }
    }

    public bool IsEndOfAnimation()
    {
        return isEndOfAnimation;
    }

    public bool IsEndOfAnimation(string animname)
    {
        // Example: after "idle" ends, IsEndOfAnimation("idle") is true and IsEndOfAnimation("run")
        // is false.
        return isEndOfAnimation && animname == skeletonAnimation.AnimationName;
    }

    public string GetAnimName()
    {
        return skeletonAnimation.AnimationName;
    }

    public void setAnim(string animname, bool isLoop = false, float timeUpdate = 0)
    {
        // Setting the animation that is already playing does not restart it; either way Update
        // advances it by timeUpdate.
        if (animname != GetAnimName())
        {
            skeletonAnimation.SetAnimation(animname, isLoop);
        }

        skeletonAnimation.Update(timeUpdate);
    }

    public void addAnim(string animname, bool isLoop)
    {
        // Queues on track 0 after the current entry, with no extra delay.
        skeletonAnimation.state.AddAnimation(0, animname, isLoop, 0);
    }

    public void setSkin(string skinname, bool isUpdateInitialSkin = false)
    {
        if (isUpdateInitialSkin)
            skeletonAnimation.initialSkinName = skinname;

        skeletonAnimation.skeleton.SetSkin(skinname);
    }

    public void updateAnimation(float time = 0)
    {
        skeletonAnimation.Update(time);
    }

    public void resetAnimation(bool needReset = true)
    {
        skeletonAnimation.Update(0);
        if (needReset)
        {
            // Reset replaces the state, so the flag is cleared to hook the new one below.
            skeletonAnimation.Reset();
            eventCallbackInited = false;
        }

        // The Spine state may not exist yet when Init runs, and a reset replaces it. This hooks the
        // callbacks on each new state, and the flag stops them being added twice.
        if (!eventCallbackInited && skeletonAnimation.state != null)
        {
            skeletonAnimation.state.Start += OnStartAnimation;
            skeletonAnimation.state.End += OnEndAnimation;
            skeletonAnimation.state.Complete += OnCompleteAnimation;
            skeletonAnimation.state.Event += OnEventAnimation;

            eventCallbackInited = true;
        }

        isEndOfAnimation = false;
    }

    public void pauseAnimation()
    {
        skeletonAnimation.timeScale = 0;
    }

    public void resumeAnimation()
    {
        // Goes back to normal speed, not to a value given to setTimeScaleAnimation.
        skeletonAnimation.timeScale = 1;
    }

    public void setTimeScaleAnimation(float t)
    {
        skeletonAnimation.timeScale = t;
    }

    public void setAnimationSpeed(float speed)
    {
        skeletonAnimation.timeScale = speed;

        // Update(0) applies the new speed without advancing time.
        skeletonAnimation.Update(0);
    }

    public string getAnimationName()
    {
        return skeletonAnimation.AnimationName;
    }

    public void setAlpha(float a)
    {
        skeletonAnimation.skeleton.a = a;
    }

    public void setColor(float r, float g, float b)
    {
        skeletonAnimation.skeleton.r = r;
        skeletonAnimation.skeleton.g = g;
        skeletonAnimation.skeleton.b = b;
    }

    public void setColor(Color color)
    {
        skeletonAnimation.skeleton.SetColor(color);
    }

    public virtual void Init()
    {
        if (isInited)
            return;
        skeletonAnimation = transform.GetComponent<SkeletonAnimation>();

        meshRenderer = transform.GetComponent<MeshRenderer>();

        // Without a state here, hooking waits for resetAnimation, which finds eventCallbackInited
        // still false.
        if (skeletonAnimation.state != null)
        {
            skeletonAnimation.state.Start += OnStartAnimation;
            skeletonAnimation.state.End += OnEndAnimation;
            skeletonAnimation.state.Complete += OnCompleteAnimation;
            skeletonAnimation.state.Event += OnEventAnimation;

            eventCallbackInited = true;
        }
        eventAction = new Dictionary<string, UnityEngine.Events.UnityAction>();

        // The culler is added only once, since Init returns early after its first run.
        if (isAutoDisableSpine)
            transform.gameObject.AddComponent(typeof(SkeletonAnimationCuller));

        isInited = true;
    }
}
