/*
 * Shifts each listed layer along x by a fraction of how far the camera moved since the last move,
 * either with the camera or against it. With ParalaxDistance set, only layers within 20 units of
 * the camera move.
 */
using UnityEngine;

[System.Serializable]
public class ParalaxProperties
{
    public Transform Paralax;
    public bool Direction;
    [Range(0, 100)]
    public float PercentFollow = 0.5f;
}

public class Paralax : MonoBehaviour
{
    public ParalaxProperties[] paralaxPro;
    public Camera MainCamera;
    protected Vector3 defaultPosition;

    public bool ParalaxDistance;

    void Start()
    {
        defaultPosition = MainCamera.transform.position;
    }

    void Update()
    {
        // Unity compares Vector3 with a small tolerance, so tiny moves are skipped here, but
        // because defaultPosition is kept they add up until they pass.
        if (defaultPosition != MainCamera.transform.position)
        {
            for (int i = 0; i < paralaxPro.Length; i++)
            {
                if (ParalaxDistance)
                {
                    // The distance is measured in 3D, so z differences count toward the 20-unit
                    // limit.
                    if (Vector3.Distance(paralaxPro[i].Paralax.position, MainCamera.transform.position) < 20.0f)
                    {
                        if (paralaxPro[i].Direction)
                        {
                            // Direction true moves with the camera: a camera step of +2 in x with
                            // PercentFollow 0.5 moves the layer +1, and PercentFollow 2 would move
                            // it +4.
                            paralaxPro[i].Paralax.position = new Vector3((MainCamera.transform.position.x - defaultPosition.x) * paralaxPro[i].PercentFollow + paralaxPro[i].Paralax.position.x, paralaxPro[i].Paralax.position.y, paralaxPro[i].Paralax.position.z);
                        }
                        else
                        {
                            // Direction false moves the same amount in the opposite direction, so
                            // the same step gives -1.
                            paralaxPro[i].Paralax.position = new Vector3(paralaxPro[i].Paralax.position.x - (MainCamera.transform.position.x - defaultPosition.x) * paralaxPro[i].PercentFollow, paralaxPro[i].Paralax.position.y, paralaxPro[i].Paralax.position.z);
                        }
                    }
                }
                else if (paralaxPro[i].Direction)
                {
                    paralaxPro[i].Paralax.position = new Vector3((MainCamera.transform.position.x - defaultPosition.x) * paralaxPro[i].PercentFollow + paralaxPro[i].Paralax.position.x, paralaxPro[i].Paralax.position.y, paralaxPro[i].Paralax.position.z);
                }
                else
                {
                    paralaxPro[i].Paralax.position = new Vector3(paralaxPro[i].Paralax.position.x - (MainCamera.transform.position.x - defaultPosition.x) * paralaxPro[i].PercentFollow, paralaxPro[i].Paralax.position.y, paralaxPro[i].Paralax.position.z);
                }
            }
            // Updated only after a move, so each pass uses the camera's change since the last
            // applied move.
            defaultPosition = MainCamera.transform.position;
        }
    }
}
