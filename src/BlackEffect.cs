using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A full-screen dark overlay on a canvas. turnOn dims the screen, maxOn blacks it out and turnOff
/// fades it away; the overlay is active only while it shows.
/// </summary>
public class BlackEffect : MonoBehaviour
{
	private const float ALPHA_ON = 0.7f;

	// Alpha change per second.
	private const float FADE_SPEED = 2f;

	private Image image;

	private Coroutine fadeCoroutine;

	public void turnOn()
	{
		fadeTo(ALPHA_ON);
	}

	public void maxOn()
	{
		fadeTo(1f);
	}

	public void turnOff()
	{
		fadeTo(0f);
	}

	/// <summary>
	/// A fade already running is replaced. When the overlay can not run a fade (its canvas is
	/// hidden), the alpha is set at once.
	/// </summary>
	private void fadeTo(float alpha)
	{
		if (image == null)
		{
			image = GetComponent<Image>();
		}
		if (alpha > 0f)
		{
			gameObject.SetActive(true);
		}
		if (fadeCoroutine != null)
		{
			StopCoroutine(fadeCoroutine);
			fadeCoroutine = null;
		}
		if (!gameObject.activeInHierarchy)
		{
			setAlpha(alpha);
			return;
		}
		fadeCoroutine = StartCoroutine(fadeProcess(alpha));
	}

	private IEnumerator fadeProcess(float alpha)
	{
		while (image.color.a != alpha)
		{
			setAlpha(Mathf.MoveTowards(image.color.a, alpha, FADE_SPEED * Time.unscaledDeltaTime));
			yield return null;
		}
		fadeCoroutine = null;
		if (alpha <= 0f)
		{
			gameObject.SetActive(false);
		}
	}

	private void setAlpha(float alpha)
	{
		Color color = image.color;
		color.a = alpha;
		image.color = color;
	}
}
