using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class UpdateSortingOrderBaseOnY : MonoBehaviour {
    MeshRenderer mesh;
	// Use this for initialization
	void Awake () {
        mesh = GetComponent<MeshRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        // Lower objects draw in front: y 2.5 gives order 750, and y 3 gives 700.
        mesh.sortingOrder = (int) ((10 - transform.position.y) * 100);
	}
}
