/*
 * A placed food bowl that records its position and garden in prop, disappears once its food count
 * drops to zero, and can instead fly into the shared food bowl to hand its food back. Awake
 * disables the collider and Start fills prop before turning it back on. Load restores a saved prop
 * and Save adds prop to the PlayerData list for the active scene. ReturnInventory clears
 * canDestroy, and the empty check in Update reads it, so a bowl that is flying back is not also
 * destroyed there.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class FishBowlProp
{
    public int NumOfFood;
    public float PosX;
    public float PosY;
    public float PosZ;
    public int GardenIndex;
}

public class FishBowlBehavior : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Animator animator;

    public FishBowlProp prop;

    public bool canEat = true;
    private bool canDestroy = true;

    private Collider2D collision;

    private void Awake()
    {
        collision = GetComponent<Collider2D>();
        // The collider stays off from here until the end of Start, after prop has been filled.
        collision.enabled = false;
    }

    private void Start()
    {
        // Lower objects draw on top: y = 2 gives (10 - 2) * 100 = 800, while y = 3 gives 700.
        spriteRenderer.sortingOrder = (int)((10.0f - transform.position.y) * 100.0f);
        prop.PosX = transform.position.x;
        prop.PosY = transform.position.y;
        prop.PosZ = transform.position.z;
        canDestroy = true;
        GardenBehaviour garden = GetComponentInParent<GardenBehaviour>();
        if (garden != null)
        {
            prop.GardenIndex = garden.mIndex;
        }
        collision.enabled = true;
    }

    private void Update()
    {
        if (prop.NumOfFood <= 0 && canDestroy)
        {
            // Deactivating hides the bowl and stops further Update calls at once; the object
            // itself is destroyed 0.1 s later.
            gameObject.SetActive(false);
            Destroy();
        }
    }

    private void Destroy()
    {
        Destroy(gameObject, 0.1f);
    }

    public void Load(FishBowlProp fishBowlProp)
    {
        prop = fishBowlProp;
        transform.position = new Vector3(prop.PosX, prop.PosY, prop.PosZ);
    }

    public void Save()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "State_Simulation":
                // FishBowlProp does not override Equals, so Contains compares references and the
                // same prop instance is never added twice; scene names other than these three save
                // nothing.
                if (!PlayerData.Current.fishBowls.Contains(prop))
                {
                    PlayerData.Current.fishBowls.Add(prop);
                }
                break;
            case "State_Simulation_Sky":
                if (!PlayerData.Current.fishBowlsSkyGarden.Contains(prop))
                {
                    PlayerData.Current.fishBowlsSkyGarden.Add(prop);
                }
                break;
            case "State_Simulation_WonderLand":
                if (!PlayerData.Current.fishBowlsWonderLand.Contains(prop))
                {
                    PlayerData.Current.fishBowlsWonderLand.Add(prop);
                }
                break;
        }
    }

    public void ReturnInventory()
    {
        // canDestroy also keeps a second return from starting while the first is still flying.
        if (!canDestroy) return;
        canEat = false;
        canDestroy = false;
        collision.enabled = false;
        Vector3 foodBowlPos = MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.transform.position;
        spriteRenderer.transform.localPosition = Vector3.zero;
        spriteRenderer.sortingLayerName = "items";
        // The 0.8 s move and the 0.5 s scale to 1.4 run at the same time; food is credited only
        // when the move completes.
        transform.DOMove(foodBowlPos, 0.8f).SetEase(Ease.InBack).OnComplete(OnReturnComplete);
        transform.DOScale(1.4f, 0.5f);
    }

    private void OnReturnComplete()
    {
        // The bowl's whole NumOfFood is added to the shared total, and the new total is pushed to
        // the display before this object is destroyed.
        MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.foods += prop.NumOfFood;
        MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.UpdateFoodNumber(MonoSingleton<SimulationInstanceBehaviour>.Instance.foodBowl.foods);
        Destroy(gameObject);
    }
}
