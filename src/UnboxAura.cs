/*
 * Spins its object each frame by rotateSpeed degrees per second per axis.
 */
using UnityEngine;

public class UnboxAura : MonoBehaviour
{
	public Vector3 rotateSpeed;

	void Update()
	{
		this.transform.Rotate(rotateSpeed * Time.smoothDeltaTime);
	}
}
