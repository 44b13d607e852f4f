/*
 * Forwards the BegForClean animation event to the assigned DirtyCat.
 */
using UnityEngine;

public class DirtyCatAnimationEvent : MonoBehaviour {

	public DirtyCat Dirty;

	public void BegForClean() {
		Dirty.BegForClean ();
	}
}
