/*
 * Keeps one pool of reusable effect objects per effect type, so effects can be shown and hidden
 * without instantiating a prefab each time. Awake fills every pool with the count set on its
 * matching inspector field. Each region then offers three methods: a retrieve method that hands
 * out a pooled instance, or builds a new one when the pool is empty; a return method that puts an
 * instance back; and a private factory that loads and instantiates the prefab. Instances waiting
 * in a pool are inactive children of this controller's transform. The static Instance points to
 * the live controller between Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before this controller wakes and
    /// after it is destroyed.
    /// </summary>
    static EffectController mInstance;
    public static EffectController Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Starting sizes for the pools, read once in Awake and paired with the lists below in
    /// declaration order. A value of zero or below leaves that pool empty, and it then grows only
    /// as retrieve calls create instances.
    /// </summary>
    public int NumOfEffectPreCreate;
    public int NumOfEffectLinePreCreate;
    public int NumOfEffectSquarePreCreate;
    public int NumOfEffectLineVsSquarePreCreate;
    public int NumOfEffectActive53PreCreate;
    public int NumOfEffectActive54PreCreate;
    public int NumOfEffectActive55PreCreate;
    public int NumOfEffectFusion5NPreCreate;
    public int NumOfEffectFusion53PreCreate;
    public int NumOfEffectFusion54PreCreate;
    public int NumOfEffectFusion55PreCreate;
    /// <summary>
    /// Idle instances for each effect type. An instance is in its list only while idle: retrieve
    /// removes it and return appends it.
    /// </summary>
    private List<EffectBehaviour> effectList;
    private List<EffectLineBehaviour> effectLineList;
    private List<EffectSquareBehaviour> effectSquareList;
    /// <summary>
    /// Holds EffectCombo34Behaviour instances built from the EffectLineVsSquare prefab; the return
    /// method for this pool is returnEffectCombo34ToPool.
    /// </summary>
    private List<EffectCombo34Behaviour> effectLineVsSquareList;

    private List<EffectActive53Behaviour> effectActive53List;
    private List<EffectActive54Behaviour> effectActive54List;
    private List<EffectActive55Behaviour> effectActive55List;

    private List<EffectFusion5NBehaviour> effectFusion5NList;
    private List<EffectFusion53Behaviour> effectFusion53List;
    private List<EffectFusion54Behaviour> effectFusion54List;
    private List<EffectFusion55Behaviour> effectFusion55List;

    void Awake()
    {
        // Assigned before the pools are filled, so any component that reads Instance while the
        // prefabs below are instantiated already sees this controller.
        mInstance = this;

        //--Effect--
        effectList = new List<EffectBehaviour>();

        // Example: with NumOfEffectPreCreate at 3, three inactive Effect instances are parented
        // here and listed, and a fourth retrieve before any return builds a new one.
        for (int i = 0; i < NumOfEffectPreCreate; i++)
        {
            EffectBehaviour effect = createEffect();
            // Parenting under the controller keeps idle instances grouped in the hierarchy until a
            // caller moves them.
            effect.transform.SetParent(this.transform);
            effectList.Add(effect);
        }

        //--EffectLine--
        effectLineList = new List<EffectLineBehaviour>();

        for (int i = 0; i < NumOfEffectLinePreCreate; i++)
        {
            EffectLineBehaviour effectLine = createEffectLine();
            effectLine.transform.SetParent(this.transform);
            effectLineList.Add(effectLine);
        }

        //--EffectSquare--
        effectSquareList = new List<EffectSquareBehaviour>();

        for (int i = 0; i < NumOfEffectSquarePreCreate; i++)
        {
            EffectSquareBehaviour effectSquare = createEffectSquare();
            effectSquare.transform.SetParent(this.transform);
            effectSquareList.Add(effectSquare);
        }

        //--EffectLineVsSquare--
        effectLineVsSquareList = new List<EffectCombo34Behaviour>();

        for (int i = 0; i < NumOfEffectLineVsSquarePreCreate; i++)
        {
            EffectCombo34Behaviour effectLineVsSquare = createEffectLineVsSquare();
            effectLineVsSquare.transform.SetParent(this.transform);
            effectLineVsSquareList.Add(effectLineVsSquare);
        }

        //--Effect5-3--
        effectActive53List = new List<EffectActive53Behaviour>();
        // The Active pools load the EffectSphereActive53, 54 and 55 prefabs. Their counts are
        // separate from the Fusion pools with the same digits below.
        for (int i = 0; i < NumOfEffectActive53PreCreate; i++)
        {
            EffectActive53Behaviour effectActive53 = createEffectActive53();
            effectActive53.transform.SetParent(this.transform);
            effectActive53List.Add(effectActive53);
        }

        //--Effect5-4-

        effectActive54List = new List<EffectActive54Behaviour>();
        for (int i = 0; i < NumOfEffectActive54PreCreate; i++)
        {
            EffectActive54Behaviour effectActive54 = createEffectActive54();
            effectActive54.transform.SetParent(this.transform);
            effectActive54List.Add(effectActive54);
        }

        //--Effect5-5--
        effectActive55List = new List<EffectActive55Behaviour>();
        for (int i = 0; i < NumOfEffectActive55PreCreate; i++)
        {
            EffectActive55Behaviour effectActive55 = createEffectActive55();
            effectActive55.transform.SetParent(this.transform);
            effectActive55List.Add(effectActive55);
        }
        //--Effect5-N---
        effectFusion5NList = new List<EffectFusion5NBehaviour>();
        // The four Fusion pools map 5N, 53, 54 and 55 to the SphereVsNormal, SphereVsSquare,
        // SphereVsLine and SphereVsSphere prefabs.
        for (int i = 0; i < NumOfEffectFusion5NPreCreate; i++)
        {
            EffectFusion5NBehaviour effectFusion5N = createEffectFusion5N();
            effectFusion5N.transform.SetParent(this.transform);
            effectFusion5NList.Add(effectFusion5N);
        }
        //--Effect5-3---
        effectFusion53List = new List<EffectFusion53Behaviour>();
        for (int i = 0; i < NumOfEffectFusion53PreCreate; i++)
        {
            EffectFusion53Behaviour effectFusion53 = createEffectFusion53();
            effectFusion53.transform.SetParent(this.transform);
            effectFusion53List.Add(effectFusion53);
        }
        //--Effect5-4---
        effectFusion54List = new List<EffectFusion54Behaviour>();
        for (int i = 0; i < NumOfEffectFusion54PreCreate; i++)
        {
            EffectFusion54Behaviour effectFusion54 = createEffectFusion54();
            effectFusion54.transform.SetParent(this.transform);
            effectFusion54List.Add(effectFusion54);
        }
        //--Effect5-5---
        effectFusion55List = new List<EffectFusion55Behaviour>();
        for (int i = 0; i < NumOfEffectFusion55PreCreate; i++)
        {
            EffectFusion55Behaviour effectFusion55 = createEffectFusion55();
            effectFusion55.transform.SetParent(this.transform);
            effectFusion55List.Add(effectFusion55);
        }
    }

    public void OnDestroy()
    {
        // After this, Instance returns null rather than the destroyed controller.
        mInstance = null;
    }

    //region Effect
    public EffectBehaviour retrieveEffectFromPool()
    {
        EffectBehaviour effect;

        // Takes the oldest idle instance from the front of the list. Because returns append at the
        // end, the pool hands instances out first in, first out. Example: with the list holding A
        // then B, retrieve yields A; returning A leaves B then A, so the next retrieve yields B.
        if (effectList.Count > 0)
        {
            effect = effectList[0];
            effectList.RemoveAt(0);
        }
        else
        {
            //extend number
            effect = createEffect();
            // A newly built instance joins no list until it is returned, so the pool grows by one
            // for each such instance that later comes back.
            effect.transform.SetParent(this.transform);
        }

        // The instance comes back inactive and still parented here; the caller activates and
        // places it.
        return effect;
    }

    /// <summary>
    /// Appends to the end, reparents under the controller and deactivates, undoing whatever parent
    /// and active state the caller gave the effect. Return each instance once per retrieve, because
    /// the list does not check for duplicates and a doubled entry would be handed out twice.
    /// </summary>
    public void returnEffectToPool(EffectBehaviour effect)
    {
        effectList.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectBehaviour createEffect()
    {
        // Loads the prefab from Resources on each call, then instantiates a copy and switches it
        // off so it stays hidden until retrieved and activated.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/Effect"));
        effect_Prefabs.SetActive(false);
        // The prefab must carry EffectBehaviour, because callers use the returned component's
        // transform straight away.
        return effect_Prefabs.GetComponent<EffectBehaviour>();
    }
    //endregion

    //region EffectLine
    public EffectLineBehaviour retrieveEffectLineFromPool()
    {
        EffectLineBehaviour effectLine;

        // Same first-in, first-out take as the Effect pool, here for line effects.
        if (effectLineList.Count > 0)
        {
            effectLine = effectLineList[0];
            effectLineList.RemoveAt(0);
        }
        else
        {
            //extend number
            effectLine = createEffectLine();
            // An instance built on demand is parented here, so it ends up under the controller the
            // same way as the pre-created ones.
            effectLine.transform.SetParent(this.transform);
        }

        return effectLine;
    }

    /// <summary>
    /// Also accepts an instance that did not come from this pool; it is adopted and kept from then
    /// on.
    /// </summary>
    public void returnEffectLineToPool(EffectLineBehaviour effect)
    {
        effectLineList.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectLineBehaviour createEffectLine()
    {
        // Built from the EffectLine prefab, which must carry EffectLineBehaviour.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectLine"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectLineBehaviour>();
    }
    //endregion

    //region EffectSquare
    public EffectSquareBehaviour retrieveEffectSquareFromPool()
    {
        EffectSquareBehaviour effectSquare;

        // Front-of-list take for square effects; an empty list falls through to building a new
        // one.
        if (effectSquareList.Count > 0)
        {
            effectSquare = effectSquareList[0];
            effectSquareList.RemoveAt(0);
        }
        else
        {
            //extend number
            effectSquare = createEffectSquare();
            effectSquare.transform.SetParent(this.transform);
        }

        return effectSquare;
    }

    public void returnEffectSquareToPool(EffectSquareBehaviour effect)
    {
        // Appending keeps the oldest returned square first in line for the next retrieve.
        effectSquareList.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectSquareBehaviour createEffectSquare()
    {
        // Built from the EffectSquare prefab, which must carry EffectSquareBehaviour.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSquare"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectSquareBehaviour>();
    }
    //endregion

    //region EffectLineVsSquare
    public EffectCombo34Behaviour retrieveEffectLineVsSquareFromPool()
    {
        EffectCombo34Behaviour effectLineVsSquare;

        // Serves the combo pool filled from NumOfEffectLineVsSquarePreCreate.
        if (effectLineVsSquareList.Count > 0)
        {
            effectLineVsSquare = effectLineVsSquareList[0];
            effectLineVsSquareList.RemoveAt(0);
        }
        else
        {
            //extend number
            effectLineVsSquare = createEffectLineVsSquare();
            effectLineVsSquare.transform.SetParent(this.transform);
        }

        return effectLineVsSquare;
    }

    /// <summary>
    /// Returns go to the same list that retrieveEffectLineVsSquareFromPool draws from, despite the
    /// different name.
    /// </summary>
    public void returnEffectCombo34ToPool(EffectCombo34Behaviour effect)
    {
        effectLineVsSquareList.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectCombo34Behaviour createEffectLineVsSquare()
    {
        // The prefab is named EffectLineVsSquare, but the component taken from it is
        // EffectCombo34Behaviour, matching the list type.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectLineVsSquare"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectCombo34Behaviour>();
    }
    //endregion


    //region EffectActive53
    public EffectActive53Behaviour retrieveEffectActive53FromPool()
    {
        EffectActive53Behaviour effectActive53;

        // Front-of-list take for the 5-3 active effect.
        if (effectActive53List.Count > 0)
        {
            effectActive53 = effectActive53List[0];
            effectActive53List.RemoveAt(0);
        }
        else
        {
            //extend number
            effectActive53 = createEffectActive53();
            effectActive53.transform.SetParent(this.transform);
        }

        return effectActive53;
    }

    public void returnEffectActive53ToPool(EffectActive53Behaviour effect)
    {
        // Deactivating after reparenting hides the effect at its new place under the controller.
        effectActive53List.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectActive53Behaviour createEffectActive53()
    {
        // Built from EffectSphereActive53.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereActive53"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectActive53Behaviour>();
    }
    //endregion

    //region EffectActive54
    public EffectActive54Behaviour retrieveEffectActive54FromPool()
    {
        EffectActive54Behaviour effectActive54;

        // Front-of-list take for the 5-4 active effect.
        if (effectActive54List.Count > 0)
        {
            effectActive54 = effectActive54List[0];
            effectActive54List.RemoveAt(0);
        }
        else
        {
            //extend number
            effectActive54 = createEffectActive54();
            effectActive54.transform.SetParent(this.transform);
        }

        return effectActive54;
    }

    public void returnEffectActive54ToPool(EffectActive54Behaviour effect)
    {
        // Appended at the end, behind any instances still waiting.
        effectActive54List.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectActive54Behaviour createEffectActive54()
    {
        // Built from EffectSphereActive54.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereActive54"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectActive54Behaviour>();
    }
    //endregion

    //region EffectActive55
    public EffectActive55Behaviour retrieveEffectActive55FromPool()
    {
        EffectActive55Behaviour effectActive55;

        // Front-of-list take for the 5-5 active effect.
        if (effectActive55List.Count > 0)
        {
            effectActive55 = effectActive55List[0];
            effectActive55List.RemoveAt(0);
        }
        else
        {
            //extend number
            effectActive55 = createEffectActive55();
            effectActive55.transform.SetParent(this.transform);
        }

        return effectActive55;
    }

    public void returnEffectActive55ToPool(EffectActive55Behaviour effect)
    {
        // As with the other pools, the instance is appended, reparented here and switched off.
        effectActive55List.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectActive55Behaviour createEffectActive55()
    {
        // Built from EffectSphereActive55.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereActive55"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectActive55Behaviour>();
    }
    //endregion

    //region EffectFusion5N
    public EffectFusion5NBehaviour retrieveEffectFusion5NFromPool()
    {
        EffectFusion5NBehaviour effectFusion5N;

        // Front-of-list take for the 5N fusion effect.
        if (effectFusion5NList.Count > 0)
        {
            effectFusion5N = effectFusion5NList[0];
            effectFusion5NList.RemoveAt(0);
        }
        else
        {
            //extend number
            effectFusion5N = createEffectFusion5N();
            effectFusion5N.transform.SetParent(this.transform);
        }

        return effectFusion5N;
    }

    public void returnEffectFusion5NToPool(EffectFusion5NBehaviour effect)
    {
        // Appended behind the instances still waiting.
        effectFusion5NList.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectFusion5NBehaviour createEffectFusion5N()
    {
        // Built from EffectSphereVsNormal.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereVsNormal"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectFusion5NBehaviour>();
    }
    //endregion

    //region EffectFusion53
    public EffectFusion53Behaviour retrieveEffectFusion53FromPool()
    {
        EffectFusion53Behaviour effectFusion53;

        // Front-of-list take for the 5-3 fusion effect, a pool separate from the 5-3 active one.
        if (effectFusion53List.Count > 0)
        {
            effectFusion53 = effectFusion53List[0];
            effectFusion53List.RemoveAt(0);
        }
        else
        {
            //extend number
            effectFusion53 = createEffectFusion53();
            effectFusion53.transform.SetParent(this.transform);
        }

        return effectFusion53;
    }

    public void returnEffectFusion53ToPool(EffectFusion53Behaviour effect)
    {
        // Appended behind the instances still waiting.
        effectFusion53List.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectFusion53Behaviour createEffectFusion53()
    {
        // Built from EffectSphereVsSquare.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereVsSquare"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectFusion53Behaviour>();
    }
    //endregion

    //region EffectFusion54
    public EffectFusion54Behaviour retrieveEffectFusion54FromPool()
    {
        EffectFusion54Behaviour effectFusion54;

        // Front-of-list take for the 5-4 fusion effect.
        if (effectFusion54List.Count > 0)
        {
            effectFusion54 = effectFusion54List[0];
            effectFusion54List.RemoveAt(0);
        }
        else
        {
            //extend number
            effectFusion54 = createEffectFusion54();
            effectFusion54.transform.SetParent(this.transform);
        }

        return effectFusion54;
    }

    public void returnEffectFusion54ToPool(EffectFusion54Behaviour effect)
    {
        // Appended behind the instances still waiting.
        effectFusion54List.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectFusion54Behaviour createEffectFusion54()
    {
        // Built from EffectSphereVsLine.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereVsLine"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectFusion54Behaviour>();
    }
    //endregion

    //region EffectFusion55
    public EffectFusion55Behaviour retrieveEffectFusion55FromPool()
    {
        EffectFusion55Behaviour effectFusion55;

        // Front-of-list take for the 5-5 fusion effect; an empty list falls through to building a
        // new one.
        if (effectFusion55List.Count > 0)
        {
            effectFusion55 = effectFusion55List[0];
            effectFusion55List.RemoveAt(0);
        }
        else
        {
            //extend number
            effectFusion55 = createEffectFusion55();
            effectFusion55.transform.SetParent(this.transform);
        }

        return effectFusion55;
    }

    public void returnEffectFusion55ToPool(EffectFusion55Behaviour effect)
    {
        // Appended behind the instances still waiting, then reparented and switched off.
        effectFusion55List.Add(effect);
        effect.transform.SetParent(this.transform);
        effect.gameObject.SetActive(false);
    }

    EffectFusion55Behaviour createEffectFusion55()
    {
        // Built from EffectSphereVsSphere, the last of the effect prefabs under
        // prefabs/puzzle/effect.
        GameObject effect_Prefabs = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/puzzle/effect/EffectSphereVsSphere"));
        effect_Prefabs.SetActive(false);
        return effect_Prefabs.GetComponent<EffectFusion55Behaviour>();
    }
    //endregion
}
