/*
 * Destroys its own object when EndOfFlashAnimation is called, ending the flash effect.
 */
using UnityEngine;

public class CameraFlash : MonoBehaviour
{
	public void EndOfFlashAnimation()
	{
		Destroy(this.gameObject);
	}
}
