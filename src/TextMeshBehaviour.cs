/*
 * Word-wraps text for a TextMesh to MAX_CHAR_PER_LINE characters per line; Awake fetches the
 * components and re-wraps the text set in the scene. setText can first insert spaces into long
 * runs so WrapText can break them. When isRTL is set, lines are built from the last word
 * backwards.
 */
using UnityEngine;
using System;

public class TextMeshBehaviour : MonoBehaviour
{
    public int MAX_CHAR_PER_LINE;
    public bool forceWrap;
    public bool isRTL;

    private TextMesh textMesh;
    private MeshRenderer meshRenderer;

    private string[] tempArrString;
    private char[] tempArrChar;
    private string tempResult;
    private int tempIndex;
    private int charcount;

    public void setText(string txt)
    {
        string tempStr = string.Empty;

        int charcount = 0;

        if (forceWrap)
        {
            // Example: with MAX_CHAR_PER_LINE 3, "abcdef" becomes "ab cde f"; the count also
            // includes spaces already in the text.
            for (int i = 0; i < txt.Length; i++)
            {
                charcount++;

                if (charcount >= MAX_CHAR_PER_LINE)
                {
                    tempStr += ' ';
                    charcount = 0;
                }

                tempStr += txt[i];
            }
        }
        else
        {
            tempStr = txt;
        }

        textMesh.text = WrapText(tempStr, MAX_CHAR_PER_LINE);
    }

    string WrapText(string text, int maxchar)
    {
        string result = string.Empty;

        string[] arrString = text.Split(new char[] { ' ' });
        string tempStr = string.Empty;
        if (isRTL)
        {
            // Lines fill from the last word, so result begins with the line holding the text's
            // final words.
            for (int i = arrString.Length - 1; i >= 0; i--)
            {
                // The check counts only the current line and the next word, not the joining space.
                if (tempStr.Length + arrString[i].Length <= maxchar)
                {
                    tempStr = arrString[i] + " " + tempStr;
                }
                else
                {
                    result += tempStr;
                    result += '\n';

                    tempStr = arrString[i] + " ";
                }
            }
        }
        else
        {
            for (int i = 0; i < arrString.Length; i++)
            {
                if (tempStr.Length + arrString[i].Length <= maxchar)
                {
                    tempStr = tempStr + " " + arrString[i];
                }
                else
                {
                    // When the next word does not fit, the line so far goes to result and the word
                    // starts the next line.
                    result += tempStr;
                    result += '\n';

                    tempStr = arrString[i] + " ";
                }
            }
        }


        // Adds the unfinished last line, even when it is empty.
        result += tempStr;

        return result;
    }

    float getMeshTextWidth()
    {
        return meshRenderer.bounds.size.x;
    }

    void Awake()
    {
        textMesh = GetComponent<TextMesh>();
        meshRenderer = GetComponent<MeshRenderer>();
        setText(textMesh.text);
    }
}
