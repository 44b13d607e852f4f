/*
 * Holds the object at the local position it had in Start and at zero world rotation every frame,
 * undoing parent rotation and any movement applied elsewhere.
 */
using UnityEngine;

public class RotationLock : MonoBehaviour
{

    private Vector3 localposition;
    void Start()
    {
        localposition = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = localposition;
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
}
