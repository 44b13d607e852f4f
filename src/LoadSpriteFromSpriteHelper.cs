/*
 * Builds UI GameObjects that show a shop item's sprite, cut from Spine atlases, for a given item
 * id and slot type. GenerateImage picks a path by type and, for wings, by the WingType read from
 * GameModel. Each Generate method instantiates a prefab from Resources and passes its Image
 * components to a LoadSprite method. That method chooses the atlas, generates the sprite, sets
 * native size and scales it to a width and height budget. Wing prefabs hold two child images whose
 * parents are then spread apart or tilted.
 */
using Spine.Unity;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;


public class LoadSpriteFromSpriteHelper : Singleton<LoadSpriteFromSpriteHelper>
{
    /// <summary>
    /// Read by position: index 0 serves Face, 1 Head and 2 Neck, so the inspector order matters.
    /// </summary>
    public AtlasAsset[] atlases;
    /// <summary>
    /// Searched in order for wing regions; LoadSpriteWingX always reads the last entry and
    /// LoadSpriteWingV2_2 reads index 2.
    /// </summary>
    public AtlasAsset[] atlasWings;




    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDestroy()
    {
        // Clears the inherited _instance field when this component is destroyed.
        _instance = null;
    }

    /// <summary>
    /// Calls GetAtlas on every atlas, the same call the wing lookup makes, so whatever loading it
    /// does happens here rather than on first lookup.
    /// </summary>
    public void Setup()
    {
        for (int i = 0; i < atlases.Length; i++)
        {
            atlases[i].GetAtlas();
        }
        for (int i = 0; i < atlasWings.Length; i++)
        {
            atlasWings[i].GetAtlas();
        }
    }


    /// <summary>
    /// Face, Head and Neck map to fixed atlases without checking the region exists; any other type
    /// scans the wing atlases and returns the first holding a region called name, or null.
    /// </summary>
    AtlasAsset GetAtlasFromType(string name, string type)
    {
        if (type == "Face")
        {
            return atlases[0];
        }
        else if (type == "Head")
        {
            return atlases[1];
        }
        else if (type == "Neck")
        {
            return atlases[2];
        }
        else
        {
            for (int i = 0; i < atlasWings.Length; i++)
            {
                if (atlasWings[i].GetAtlas().FindRegion(name) != null)
                {
                    return atlasWings[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Leaves the image untouched when no atlas or region matches; otherwise the sprite is shown at
    /// native size, then uniformly scaled to fit maxW by maxH.
    /// </summary>
    public void LoadSprite(Image image, string name, string type, int maxW = 200, int maxH = 250)
    {
        AtlasAsset atlasAsset = GetAtlasFromType(name, type);
        if (atlasAsset == null) return;

        SpriteHelper spriteHelper = atlasAsset.GenerateSprite(name, 1f);
        if (spriteHelper == null) return;

        image.sprite = spriteHelper.sprite;
        // Set its native size with pixel perfect
        image.SetNativeSize();

        // Calculate scale  that has width smaller than 200 and height small than maxH
        float ratio;
        float ratio_h;
        float maxWidth = maxW;
        float maxHeight = maxH;

        // Rotate is relative, so each call turns the image another -90 degrees; once turned, the
        // on-screen width comes from sizeDelta.y.
        if (spriteHelper.rotate)
        {
            // If rotated, swap the maxWidth an maxHeight
            image.rectTransform.Rotate(0f, 0f, -90f);
            ratio = maxWidth / image.rectTransform.sizeDelta.y;
            ratio_h = maxHeight / image.rectTransform.sizeDelta.x;
        }
        else
        {
            ratio = maxWidth / image.rectTransform.sizeDelta.x;
            ratio_h = maxHeight / image.rectTransform.sizeDelta.y;
        }
        // Width may enlarge up to 2x, height up to 1.5x, and the smaller ratio wins. Example:
        // native 150x500 gives 200/150=1.33 and 250/500=0.5, so scale 0.5 and 75x250 on screen.
        ratio = ratio > 2 ? 2 : ratio;
        ratio_h = ratio_h > 1.5f ? 1.5f : ratio_h;
        ratio = ratio < ratio_h ? ratio : ratio_h;
        image.rectTransform.localScale = Vector2.one * ratio;
    }

    /// <summary>
    /// Shows one sprite on both images, laid out side by side as a pair.
    /// </summary>
    private void LoadSpriteWingV(Image image1, Image image2, string name, string type = "Wings", int maxW = 300, int maxH = 250)
    {
        AtlasAsset atlasAsset = GetAtlasFromType(name, type);
        if (atlasAsset == null) return;

        SpriteHelper spriteHelper = atlasAsset.GenerateSprite(name, 1f);
        if (spriteHelper == null) return;

        image1.sprite = spriteHelper.sprite;
        image1.SetNativeSize();
        image2.sprite = spriteHelper.sprite;
        image2.SetNativeSize();

        // Calculate scale  that has width smaller than 200 and height small than maxH
        float ratio;
        float ratio_h;
        float maxWidth = maxW;
        float maxHeight = maxH;

        if (spriteHelper.rotate)
        {
            // If rotated, swap the maxWidth an maxHeight
            image1.rectTransform.Rotate(0f, 0f, -90f);
            image2.rectTransform.Rotate(0f, 0f, -90f);
            // The width budget covers both wings together, hence the doubled width.
            ratio = maxWidth / (image1.rectTransform.sizeDelta.y * 2);
            ratio_h = maxHeight / image1.rectTransform.sizeDelta.x;
        }
        else
        {
            ratio = maxWidth / (image1.rectTransform.sizeDelta.x * 2);
            ratio_h = maxHeight / image1.rectTransform.sizeDelta.y;
        }
        // Width is capped at 1x here, so a pair is never enlarged sideways.
        ratio = ratio > 1 ? 1 : ratio;
        ratio_h = ratio_h > 1.5f ? 1.5f : ratio_h;
        ratio = ratio < ratio_h ? ratio : ratio_h;
        image1.rectTransform.localScale = Vector2.one * ratio;
        image2.rectTransform.localScale = Vector2.one * ratio;
        // Both parents move from image1's parent position by half a scaled wing width. Example:
        // native 200x300 gives min(300/400, 250/300)=0.75, so the parents shift 75 units left and
        // right.
        Vector2 currentPos = image1.transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (spriteHelper.rotate)
        {
            image1.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentPos - new Vector2(image1.rectTransform.sizeDelta.y * ratio * 0.5f, 0);
            image2.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentPos + new Vector2(image1.rectTransform.sizeDelta.y * ratio * 0.5f, 0);
        }
        else
        {
            image1.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentPos - new Vector2(image1.rectTransform.sizeDelta.x * ratio * 0.5f, 0);

            image2.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentPos + new Vector2(image1.rectTransform.sizeDelta.x * ratio * 0.5f, 0);
        }
    }

    /// <summary>
    /// Loads two sprites, name+"1" and name+"2", from the last wing atlas; both must exist or
    /// nothing is set.
    /// </summary>
    private void LoadSpriteWingX(Image image1, Image image2, string name, string type = "Wings", int maxW = 300, int maxH = 250)
    {
        AtlasAsset atlasAsset = atlasWings[atlasWings.Length - 1];
        SpriteHelper spriteHelper = atlasAsset.GenerateSprite(name + "1", 1f);
        SpriteHelper spriteHelper2 = atlasAsset.GenerateSprite(name + "2", 1f);
        if (spriteHelper == null) return;
        if (spriteHelper2 == null) return;

        image1.sprite = spriteHelper.sprite;
        image1.SetNativeSize();
        image2.sprite = spriteHelper2.sprite;
        image2.SetNativeSize();
        // Calculate scale  that has width smaller than 200 and height small than maxH
        float ratio;
        float maxWidth = maxW;
        // Only the first sprite's width sets the shared scale, and there is no height limit.
        if (spriteHelper.rotate)
        {
            // If rotated, swap the maxWidth an maxHeight
            image1.rectTransform.Rotate(0f, 0f, -90f);
            ratio = maxWidth / (image1.rectTransform.sizeDelta.y * 2);
        }
        else
        {
            ratio = maxWidth / (image1.rectTransform.sizeDelta.x * 2);
        }
        if(spriteHelper2.rotate)
        {
            image2.rectTransform.Rotate(0f, 0f, -90f);
        }
        ratio = ratio > 1 ? 1 : ratio;
        image1.rectTransform.localScale = Vector2.one * ratio;
        image2.rectTransform.localScale = Vector2.one * ratio;
        // Tilts the parents 20 degrees in opposite directions instead of moving them apart.
        image1.transform.parent.Rotate(0f, 0f, -20f);
        image2.transform.parent.Rotate(0f, 0f, 20f);


    }

    /// <summary>
    /// Like LoadSpriteWingX but reads atlasWings[2] and spreads the parents apart instead of
    /// tilting them.
    /// </summary>
    private void LoadSpriteWingV2_2(Image image1, Image image2, string name, string type = "Wings", int maxW = 300)
    {
        AtlasAsset atlasAsset = atlasWings[2];
        SpriteHelper spriteHelper = atlasAsset.GenerateSprite(name + "1", 1f);
        SpriteHelper spriteHelper2 = atlasAsset.GenerateSprite(name + "2", 1f);
        if (spriteHelper == null) return;
        if (spriteHelper2 == null) return;

        image1.sprite = spriteHelper.sprite;
        image1.SetNativeSize();
        image2.sprite = spriteHelper2.sprite;
        image2.SetNativeSize();
        // Calculate scale  that has width smaller than 200 and height small than maxH
        float ratio;
        float maxWidth = maxW;
        if (spriteHelper.rotate)
        {
            // If rotated, swap the maxWidth an maxHeight
            image1.rectTransform.Rotate(0f, 0f, -90f);
            ratio = maxWidth / (image1.rectTransform.sizeDelta.y * 2);
        }
        else
        {
            ratio = maxWidth / (image1.rectTransform.sizeDelta.x * 2);
        }
        if(spriteHelper2.rotate)
        {
            image2.rectTransform.Rotate(0f, 0f, -90f);
        }
        ratio = ratio > 1 ? 1 : ratio;
        image1.rectTransform.localScale = Vector2.one * ratio;
        image2.rectTransform.localScale = Vector2.one * ratio;
        Vector2 currentpos = image1.transform.parent.GetComponent<RectTransform>().anchoredPosition;
        if (spriteHelper.rotate)
        {
            image1.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentpos - new Vector2(image1.rectTransform.sizeDelta.y * ratio * 0.5f, 0);
        }else
        {
            image1.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentpos - new Vector2(image1.rectTransform.sizeDelta.x * ratio * 0.5f, 0);
        }
        // Each offset uses the axis picked by that sprite's own rotate flag, but both sizes come
        // from image1.
        if (spriteHelper2.rotate)
        {
            image2.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentpos + new Vector2(image1.rectTransform.sizeDelta.y * ratio * 0.5f, 0);
        }else
        {
            image2.transform.parent.GetComponent<RectTransform>().anchoredPosition = currentpos + new Vector2(image1.rectTransform.sizeDelta.x * ratio * 0.5f, 0);
        }
    }

    void Start()
    {

    }

    //generate image
    public GameObject GenerateImage(string id, string type, int maxW = 200, int maxH = 250)
    {
        // maxW and maxH only reach the non-wing path; wing paths use their own defaults.
        if (type != "Wings")
        {
            return GenerateImageNormal(id, type, maxW, maxH);
        }
        else
        {
            string wingType = GetWingType(id);
            // && binds tighter than ||, so "V" always takes this branch, and "V2" takes it unless
            // id is one of the four listed.
            if (wingType == "V" || wingType == "V2" && id != "Android" && id != "cupid" && id != "robohand" && id != "moneytree")
            {
                return GenerateImageWingV(id, type);
            }
            else if (wingType == "V2")
            {
                if (id == "Android" || id == "cupid" || id == "robohand" || id == "moneytree")
                {
                    return GenerateImageWingV2_2(id, type);
                }
            }
            else if (wingType == "I" || wingType == "H")
            {
                return GenerateImageNormal(id, type);
            }
            else if (wingType == "X")
            {
                return GenerateImageWingX(id, type);
            }
            else
        {
                // Also reached when GetWingType returns an empty string because the item was not
                // found.
                return null;
            }
        }
        return null;
    }

    public GameObject GenerateImageNormal(string id, string type, int maxW = 200, int maxH = 250)
    {
        // The instance is returned even if LoadSprite found nothing, leaving the prefab's own
        // sprite.
        GameObject obj = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/shop/item/ClothImage") as GameObject);
        LoadSprite(obj.GetComponentInChildren<Image>(), id, type, maxW, maxH);
        return obj;
    }

    public GameObject GenerateImageWingV(string id, string type)
    {
        GameObject obj = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/shop/item/ClothWingV_Image") as GameObject);
        Image wing1 = obj.transform.GetChild(0).GetComponentInChildren<Image>();
        Image wing2 = obj.transform.GetChild(1).GetComponentInChildren<Image>();
        LoadSpriteWingV(wing1, wing2, id, type);
        return obj;
    }

    /// <summary>
    /// indexwings 0 hides child 1's image and fills child 0; any other value hides child 0 and
    /// fills child indexwings, scaled like a normal item.
    /// </summary>
    public GameObject GenerateImageOneWing(string id, string type, int indexwings = 0)
    {
        GameObject obj = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/shop/item/ClothWingV_Image") as GameObject);
        obj.transform.GetChild(indexwings == 0 ? 1 : 0).GetComponentInChildren<Image>().enabled = false;
        LoadSprite(obj.transform.GetChild(indexwings).GetComponentInChildren<Image>(), id, type);
        return obj;
    }
    public GameObject GenerateImageWingX(string id, string type)
    {
        GameObject obj = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/shop/item/ClothWingV_Image") as GameObject);
        Image wing1 = obj.transform.GetChild(0).GetComponentInChildren<Image>();
        Image wing2 = obj.transform.GetChild(1).GetComponentInChildren<Image>();
        LoadSpriteWingX(wing1, wing2, id, type);
        return obj;
    }
    public GameObject GenerateImageWingV2_2(string id, string type)
    {
        GameObject obj = Instantiate(Resources.Load("prefabs/simulation/ware/cloth/shop/item/ClothWingV_Image") as GameObject);
        Image wing1 = obj.transform.GetChild(0).GetComponentInChildren<Image>();
        Image wing2 = obj.transform.GetChild(1).GetComponentInChildren<Image>();
        LoadSpriteWingV2_2(wing1, wing2, id, type);
        return obj;
    }

    public string GetWingType(string id)
    {
        var wingdata = GameModel.Instance.getShopItemWithId(id, "Wings");
        // ReferenceEquals tests for a null reference directly, bypassing any overloaded equality
        // operator.
        if (!ReferenceEquals(wingdata, null))
        {
            return wingdata.WingType;
        }
        return string.Empty;
    }

}
