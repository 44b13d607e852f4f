/*
 * Types out a randomly chosen line one character every 0.1 s, then waits 5 to 9 seconds and starts
 * again with a new line until the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class TextRandom : MonoBehaviour
{
    public List<string> Text;
    public Text meshText;
    public Color[] ColorChange;
    string textCreate = string.Empty;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(RandomText(GetRandomText()));
    }

    private string GetRandomText()
    {
        // The int overload excludes the maximum, so with 3 list entries randomId runs from 0 to
        // 16. Values 0 to 2 pick from Text, and 5, for example, gives key suffix 5 - 3 + 1 = 3, so
        // suffixes run from 1 to 14.
        int randomId = Random.Range(0, Text.Count + 14);
        if (randomId < Text.Count)
        {
            return Text[randomId];
        }
        return Singleton<GameText>.Instance.FixText(LanguageManager.Instance.GetTextValue("CATS_FUN_FACT_" + (randomId - Text.Count + 1)));
    }
    int maxLengt = 15;

    IEnumerator RandomText(string text)
    {
        meshText.text = string.Empty;
        textCreate = string.Empty;
        bool IsLoopColor = false;
        // Short lines cycle through every colour twice after typing. Longer lines get 30 trailing
        // spaces, which keeps the typing loop going about 3 s after the last visible character.
        if (text.Length < 18)
        {
            IsLoopColor = true;
        }
        else
        {
            text = string.Format("{0}{1}", text, "                              ");
        }
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        meshText.color = ColorChange[Random.Range(0, ColorChange.Length)];
        for (int i = 0; i < text.Length; i++)
        {
            meshText.text = string.Format("{0}{1}", meshText.text, text[i]);
            yield return wait;
        }
        if (IsLoopColor)
        {
            for (int j = 0; j < 2; j++)
            {
                for (int i = 0; i < ColorChange.Length; i++)
                {
                    meshText.color = ColorChange[i];
                    yield return wait;
                }
            }
        }
        // With int arguments the maximum is excluded, so the pause is 5 to 9 whole seconds.
        yield return new WaitForSeconds(Random.Range(5, 10));
        // Each pass starts the next coroutine and then ends, so only one runs at a time.
        StartCoroutine(RandomText(GetRandomText()));
    }

    private void OnDisable()
    {
        // Ends the chain; re-enabling does not restart it, because Start runs only once.
        StopAllCoroutines();
    }
}
