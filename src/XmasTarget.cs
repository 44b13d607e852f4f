/*
 * Serializable pairing of a name with an array of sprite renderers.
 */
using UnityEngine;

[System.Serializable]
public class XmasTarget
{
		public string Name;
		public SpriteRenderer[] Targets ;
}
