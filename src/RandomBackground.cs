/*
 * Puts one randomly chosen texture from backgroundList on this object's material and unloads the
 * others, then unloads the chosen texture when the object is destroyed.
 */
using UnityEngine;

public class RandomBackground : MonoBehaviour 
{
    public Texture[] backgroundList;
    private MeshRenderer meshRenderer;
    private int index;
	void Awake () 
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // Integer Random.Range excludes its upper bound, so the index fits the array.
        index = Random.Range(0, backgroundList.Length);
        meshRenderer.material.mainTexture = backgroundList[index];
        for (int i = 0; i < backgroundList.Length; i++)
        {
            if (i != index) Resources.UnloadAsset(backgroundList[i]);
        }
	}
	
    void OnDestroy()
    {
        Resources.UnloadAsset(backgroundList[index]);
    }
}
