/*
 * Floats a pooled bitmap score number upward at a slowing speed while it grows, then fades it and
 * returns it to the pool. Init resets the number for each reuse.
 */
using UnityEngine;

public class ScoreBehaviour : MonoBehaviour
{
	public BitmapNumber bitmap;
	public float UpRate;
	public float movespeed;
	public Vector3 ScaleRate;
	public Vector3 ScaleStart;
	public Vector3 ScaleEnd;
	public float AlphaRate; 

	float speed;
	bool IsInited;

	bool IsStart;
	float destination;
	Vector3 position;

	float alpha; 

	public void Init(int value, Color color)
	{

		// The bitmap is set up only on the first Init of this object.
		if (!IsInited)
			bitmap.InitDefault();

		speed = movespeed;
		alpha = 1;

		bitmap.setValue(value);
		bitmap.setColor(color);

		destination = transform.position.y + UpRate;
		transform.localScale = ScaleStart;

		IsStart = true; 
		IsInited = true;
	}

	private void Update()
	{
		if (IsStart)
		{
			position = transform.position;

			// Speed falls by 2 per second. With movespeed 3 it reaches zero after 1.5 s, having
			// risen 2.25 units, so any UpRate above that ends on speed rather than on height.
			speed -= Time.smoothDeltaTime * 2f;
			position.y += speed * Time.smoothDeltaTime;

			transform.position = position;

			if (position.y >= destination || speed <= 0)
			{
				IsStart = false;
                transform.localScale = Vector3.one;
				PoolController.Instance.returnToPool(this); 
			}

			if (transform.localScale != ScaleEnd)
				transform.localScale += ScaleRate;
			else
			{
				alpha -= Time.smoothDeltaTime;
				bitmap.fade(alpha);
			}

		}
        
	}
}
