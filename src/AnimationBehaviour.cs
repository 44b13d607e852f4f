/*
 * Keeps a one-way end-of-animation flag: endAnimation sets it, IsEndOfAnimation reports it, and
 * nothing in this class clears it.
 */
using UnityEngine;

public class AnimationBehaviour : MonoBehaviour
{
    public AnimationState[] aaaa;
    private bool isEndOfAnimation;

    void Start()
    {

    }

    void Update()
    {

    }

    public bool IsEndOfAnimation()
    {
        return isEndOfAnimation;
    }

    public void endAnimation()
    {
        isEndOfAnimation = true;
    }

    public void setAnim(string animname, bool loop)
    {

    }
}
