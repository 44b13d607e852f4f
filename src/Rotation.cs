/*
 * Rotates the object by speed degrees about each axis every frame, so the turn rate depends on
 * frame rate.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
    public Vector3 speed;
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(speed);
    }
}
