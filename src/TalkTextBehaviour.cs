using System.Collections;
using SmartLocalization;
using UnityEngine;

/// <summary>
/// A speech bubble of the effect pool. setUpText lays its text out for the language's reading
/// direction; Show writes a line in it and sends the bubble back to its pool after a while.
/// </summary>
public class TalkTextBehaviour : MonoBehaviour
{
	public TextMeshBehaviour text;

	private bool isSetUp;

	public void setUpText()
	{
		SmartCultureInfo culture = LanguageManager.Instance.CurrentlyLoadedCulture;
		text.isRTL = culture != null && culture.isRightToLeft;
		isSetUp = true;
	}

	public void Show(string line, float duration, EffectPool.effectsIndex poolIndex)
	{
		if (!isSetUp)
		{
			setUpText();
		}
		text.setText(line);
		StartCoroutine(Hide(duration, poolIndex));
	}

	IEnumerator Hide(float duration, EffectPool.effectsIndex poolIndex)
	{
		yield return new WaitForSeconds(duration);
		MonoSingleton<EffectPool>.Instance.returnToPool(gameObject, poolIndex);
	}
}
