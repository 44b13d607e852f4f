using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of the effects that outlive a single screen: flying coins, diamonds, fish and xp, the
/// fireworks, and the fading item sprites. Each index has its prefab in the inspector list of the
/// same order. A pool that runs dry makes a new instance, which joins the pool when returned.
/// </summary>
public class GlobalObjectPool : Singleton<GlobalObjectPool>
{
	/// <summary>
	/// Values are indices into objects, so the order must match that list.
	/// </summary>
	public enum objectsIndex
	{
		coinFly,
		diamondFly,
		fish,
		xp,
		starFire,
		firework_A,
		firework_B,
		firework_C,
		fireworkShooter
	}

	/// <summary>
	/// Values are indices into objectsFade, so the order must match that list.
	/// </summary>
	public enum objectFade
	{
		items
	}

	[Header("Pooled prefabs")]
	public List<GameObject> objects;
	public List<GameObject> objectsFade;

	private readonly Dictionary<objectsIndex, List<GameObject>> pooled = new Dictionary<objectsIndex, List<GameObject>>();
	private readonly Dictionary<objectFade, List<GameObject>> pooledFade = new Dictionary<objectFade, List<GameObject>>();

	/// <summary>
	/// Takes an object of the index from the pool, shown or hidden as active says.
	/// </summary>
	public GameObject getFromPool(objectsIndex index, bool active)
	{
		GameObject go = Take(PoolOf(pooled, index), objects[(int)index]);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Hides the object and keeps it under the pool for the next getFromPool of the index.
	/// </summary>
	public void returnToPool(GameObject go, objectsIndex index)
	{
		Keep(PoolOf(pooled, index), go);
	}

	/// <summary>
	/// Takes a fading object, shown, from the pool.
	/// </summary>
	public GameObject getFromPoolFade(objectFade index)
	{
		GameObject go = Take(PoolOf(pooledFade, index), objectsFade[(int)index]);
		go.SetActive(true);
		return go;
	}

	public void ReturnToPoolFade(GameObject go, objectFade index)
	{
		Keep(PoolOf(pooledFade, index), go);
	}

	private static List<GameObject> PoolOf<TIndex>(Dictionary<TIndex, List<GameObject>> table, TIndex index)
	{
		List<GameObject> list;
		if (!table.TryGetValue(index, out list))
		{
			list = new List<GameObject>();
			table.Add(index, list);
		}
		return list;
	}

	private GameObject Take(List<GameObject> pool, GameObject prefab)
	{
		// Objects a caller moved into a scene that has since unloaded are gone; they are dropped here.
		pool.RemoveAll(go => go == null);
		if (pool.Count > 0)
		{
			GameObject go = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
			return go;
		}
		return Instantiate(prefab);
	}

	private void Keep(List<GameObject> pool, GameObject go)
	{
		go.SetActive(false);
		go.transform.SetParent(transform);
		if (!pool.Contains(go))
		{
			pool.Add(go);
		}
	}
}
