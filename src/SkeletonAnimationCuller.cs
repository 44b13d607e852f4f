/*
 * Enables the SkeletonAnimation on this object while its renderer is visible to any camera and
 * disables it otherwise, so offscreen skeletons stop updating. With enableAtFirstTime false, it
 * starts disabled until first seen.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonAnimationCuller : MonoBehaviour {

	public SkeletonAnimation skeletonAnimation;
	public bool enableAtFirstTime;

	void Awake () {
		// Awake replaces any reference set in the Inspector with this object's own component.
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		if (skeletonAnimation != null && !enableAtFirstTime) {
			skeletonAnimation.enabled = false;
		}
	}

	void OnBecameVisible () {
		if (skeletonAnimation != null) {
			skeletonAnimation.enabled = true;
		}
	}

	void OnBecameInvisible () {
		if (skeletonAnimation != null) {
			skeletonAnimation.enabled = false;
		}
	}

}
