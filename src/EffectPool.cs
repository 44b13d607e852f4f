/*
 * Keeps a pool of effect objects created in advance, so effects are reused rather than created
 * each time. Start builds, for each prefab in effects, poolSize inactive copies under a child
 * parent object of their own. getFromPool hands out and activates a pooled copy, and returnToPool
 * deactivates it and puts it back. An effectsIndex value is used directly as the index into
 * effects, pooledObjects and this object's children, so all three must be in the same order.
 */
using System.Collections.Generic;

using UnityEngine;

public class EffectPool : MonoSingleton<EffectPool>
{
    /// <summary>
    /// Each value's int is its prefab's position in the effects list, so the list must follow this
    /// order.
    /// </summary>
    public enum effectsIndex
    {
        eat,
        notice,
        ignore,
        beg,
        dare,
        dust,
        talkOther,
        talkAlone,
        sleep,
        chilli,
        smoke,
        exotic,
        underExotic,
        spring,
        flower,
        springDust,
        touch,
        coin,
        talkText,
        fallDust,
        winterDust,
        talkTextLeft,
        heartBalloon,
        heartFly,
        smokeTop,
        dirtyCat,
        groomService,
        BathService,
        Rabbit
    }
    [HeaderAttribute("Effect prefabs")]

    public List<GameObject> effects;
    
    /// <summary>
    /// One list per effect prefab, holding the inactive copies currently available.
    /// </summary>
    List<GameObject>[] pooledObjects;
    
    public int poolSize;

    protected override void OnDestroy()
    {
        // Clears the stored singleton instance when this object is destroyed.
        MonoSingleton<EffectPool>._instance = null;
    }

    // Use this for initialization
    void Start()
    {
        pooledObjects = new List<GameObject>[effects.Count];

        for (int i = 0; i < effects.Count; i++)
        {
            pooledObjects[i] = new List<GameObject>();
            GameObject parentObject = new GameObject(effects[i].name + " pool");
            parentObject.transform.SetParent(this.transform);

            for (int j = 0; j < poolSize; j++)
            {
                GameObject instantiatedObject = Instantiate(effects[i]);
                instantiatedObject.transform.SetParent(parentObject.transform);
                pooledObjects[i].Add(instantiatedObject);

                // talkText copies need setUpText once when created, both here and in getFromPool's
                // fallback.
                if (i == (int)effectsIndex.talkText)
                {
                    instantiatedObject.GetComponent<TalkTextBehaviour>().setUpText();
                }
                instantiatedObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// get from pool
    /// </summary>
    /// <param name="index"> effect name index </param>
    /// <returns>effect object</returns>
    public GameObject getFromPool(effectsIndex index)
    {
        List<GameObject> effectPool = pooledObjects[(int)index];

        if (effectPool.Count > 0)
        {
            GameObject gameObj = effectPool[0];
            gameObj.SetActive(true);

            effectPool.Remove(gameObj);
            return gameObj;
        }

        // With an empty pool, a new copy is made without a parent and is not tracked until
        // returnToPool adds it, which grows the pool.
        GameObject tempGameObj = Instantiate(effects[(int)index]);
        if (index == effectsIndex.talkText)
        {
            tempGameObj.GetComponent<TalkTextBehaviour>().setUpText();
        }
        return tempGameObj;

    }

    /// <summary>
    /// return object to pool
    /// </summary>
    /// <param name="effect"> effect object that need to return </param>
    /// <param name="index">effect name index</param>
    public void returnToPool(GameObject effect, effectsIndex index)
    {
        List<GameObject> effectPool = pooledObjects[(int)index];
        effect.SetActive(false);
        // Reparents the copy under the child made for this index in Start, so those children must
        // be first among this object's children and in effects order.
        effect.transform.SetParent(transform.GetChild((int)index));
        effectPool.Add(effect);
    }

}
