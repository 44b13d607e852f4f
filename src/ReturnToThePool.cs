/*
 * Sends this object back to the global pool under index once TimeReturn seconds pass after each
 * enable; disabling stops the pending timer.
 */
using System.Collections;
using UnityEngine;

public class ReturnToThePool : MonoBehaviour
{
    public float TimeReturn = 3f;
    [SerializeField] GlobalObjectPool.objectsIndex index = GlobalObjectPool.objectsIndex.starFire;

    void OnEnable()
    {
        StartCoroutine(DoReturn());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator DoReturn()
    {
        yield return new WaitForSeconds(TimeReturn);
        GlobalObjectPool.Instance.returnToPool(this.gameObject, index);
    }
}
