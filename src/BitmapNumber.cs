using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a whole number with one sprite per digit, centred on this object. numberSprites holds the
/// digits 0 to 9 in order.
/// </summary>
public class BitmapNumber : MonoBehaviour
{
	public Sprite[] numberSprites;

	// Distance between the centres of two digits.
	public float spacing = 0.5f;

	private List<SpriteRenderer> digits;

	private Color color = Color.white;

	/// <summary>
	/// Digits already under this object are reused before new ones are made.
	/// </summary>
	public void InitDefault()
	{
		digits = new List<SpriteRenderer>(GetComponentsInChildren<SpriteRenderer>(true));
		color = Color.white;
	}

	public void setValue(int value)
	{
		string text = value.ToString();
		while (digits.Count < text.Length)
		{
			GameObject digit = new GameObject("digit" + digits.Count);
			digit.transform.SetParent(transform);
			digit.transform.localScale = Vector3.one;
			digits.Add(digit.AddComponent<SpriteRenderer>());
		}
		for (int i = 0; i < digits.Count; i++)
		{
			bool used = i < text.Length;
			digits[i].gameObject.SetActive(used);
			if (used)
			{
				digits[i].sprite = numberSprites[text[i] - '0'];
				digits[i].color = color;
				digits[i].transform.localPosition = new Vector3((i - (text.Length - 1) / 2f) * spacing, 0f, 0f);
			}
		}
	}

	public void setColor(Color newColor)
	{
		color = newColor;
		applyColor();
	}

	/// <summary>
	/// Keeps the colour and changes only its alpha.
	/// </summary>
	public void fade(float alpha)
	{
		color.a = alpha;
		applyColor();
	}

	private void applyColor()
	{
		for (int i = 0; i < digits.Count; i++)
		{
			digits[i].color = color;
		}
	}
}
