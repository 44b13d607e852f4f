/*
 * Runs a Unity map editor: Awake fills the dropdowns and binds every dropdown, field and slider to
 * a field through its change listener. A grid of tile objects is built from a jagged array of tile
 * IDs, and tile writes go through GetSprite according to the current Add or Sub action. A second
 * array of the same shape holds a jelly layer that ChangeArray brings into view, and per-row
 * JellyEdit panels place rotated chocolate objects over grid tiles. AddPack turns the form into a
 * JSON string; Save keeps it in PlayerPrefs, DoPlay starts a game with it, and Merge writes the
 * saved pack into the map.json config that loadMapConfig reads. LoadCurrent and Load fill the form
 * from a parsed map, relying on each assigned UI value firing the listeners set up in Awake.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MapsEditor : MonoBehaviour
{
    /// <summary>
    /// One selectable tile kind: IdItem is the ID stored in the grid arrays and SpriteItem is what
    /// a tile with that ID shows. GetSprite parses IdItem with int.Parse, while UpdateSprite
    /// compares it with the stored int turned back into a string.
    /// </summary>
    [Serializable]
    public struct ItemsLoad
    {
        public Sprite SpriteItem;
        public string IdItem;
    }
    /// <summary>
    /// One row of the chocolate panel, built at run time by the UINumberJellyMode listener. Its
    /// public fields point at the row's controls, and Created is the chocolate this row last drew,
    /// so each new Draw replaces it instead of adding another.
    /// </summary>
    [Serializable]
    public class JellyEdit
    {
        public Dropdown Type;
        public InputField Col;
        public InputField Row;
        public Dropdown Direction;
        public Button Draw;
        Transform Created;
        /// <summary>
        /// Registers the Draw button's handler. Jerryvalue is the editor's tile list and is read at
        /// click time, so tiles rebuilt later by DoCreate are seen. Each call adds one more
        /// listener to the button.
        /// </summary>
        public void DrawItem(List<Transform> Jerryvalue, MapsEditor maps)
        {
            Draw.onClick.AddListener(() =>
            {
                // Both cells must hold text; if either is empty the click does nothing and the
                // previous chocolate stays.
                if (string.IsNullOrEmpty(Col.text) || string.IsNullOrEmpty(Row.text))
                    return;
                // Parse errors and out-of-range tile indices land in the empty catch, so a bad
                // entry draws nothing; by then the old chocolate may already be destroyed.
                try
                {
                    //Delete
                    if (Created != null)
                    {
                        // DeleteChocolate only takes the transform out of ChocolateShowed; the
                        // object itself is destroyed on the next line.
                        maps.DeleteChocolate(Created);
                        Destroy(Created.gameObject);
                    }
                    // DoCreate adds tiles row by row, so the flat index is Row * column + Col:
                    // with 9 columns, Row 2 and Col 3 pick tile 21.
                    GameObject item = Jerryvalue[int.Parse(Row.text) * maps.column + int.Parse(Col.text)].gameObject;
                    if (item != null)
                    {
                        // These 100 defaults only survive when Type.value is outside 0 to 2; each
                        // listed type overwrites all four values.
                        int width = 100;
                        int height = 100;
                        int distancex = 100;
                        int distancey = 100;
                        // Type 0 gives a 100 by 200 chocolate with distance 100 by 100, type 1
                        // gives 210 by 420 with distance 200 by 400, and type 2 gives 320 by 640
                        // with distance 300 by 300.
                        switch (Type.value)
                        {
                            case 0:
                                width = 100;
                                height = 200;
                                distancex = 100;
                                distancey = 100;
                                break;
                            case 1:
                                width = 210;
                                height = 420;
                                distancex = 200;
                                distancey = 400;
                                break;
                            case 2:
                                width = 320;
                                height = 640;
                                distancex = 300;
                                distancey = 300;
                                break;
                        }
                        // Direction indices 0 to 3 map to up, left, right and down. Both offset
                        // forms below work out to the same shift of (-50, +50) from the tile's
                        // local position; CreateSpawnChocolate then adds half the size according
                        // to the direction.
                        switch (Direction.value)
                        {
                            case 0:
                                maps.CreateSpawnChocolate(item.transform.localPosition - new Vector3(50, (-50), 0f), new Vector3(width, height), new Vector2(distancex, distancey), Vector3.up, out Created);
                                break;
                            case 1:
                                maps.CreateSpawnChocolate(item.transform.localPosition + new Vector3((-50), (50), 0f), new Vector3(width, height), new Vector2(distancex, distancey), Vector3.left, out Created);
                                break;
                            case 2:
                                maps.CreateSpawnChocolate(item.transform.localPosition - new Vector3(50, (-50), 0f), new Vector3(width, height), new Vector2(distancex, distancey), Vector3.right, out Created);
                                break;
                            case 3:
                                maps.CreateSpawnChocolate(item.transform.localPosition + new Vector3((-50), (50), 0f), new Vector3(width, height), new Vector2(distancex, distancey), Vector3.down, out Created);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch { }
            });
        }
    }
    /// <summary>
    /// Scene-assigned controls for one locket entry; AddPack reads them for indices 0 to
    /// NumberOfLocket.value, and the loaders fill them from a map's LocketList.
    /// </summary>
    [Serializable]
    public struct LocketEdit
    {
        public Dropdown Type;
        public InputField Col;
        public InputField Row;
        public InputField HP;
    }
    /// <summary>
    /// actionEditor holds one of these. Only Add and Sub change what GetSprite writes, and New
    /// makes DoActionEditor build a blank grid.
    /// </summary>
    public enum stateAction
    {
        None = 0,
        Add = 1,
        Sub = 2,
        New = 3,
        Save = 4,
    }
    /// <summary>
    /// Awake appends the labels 1 to 14 here, and its listener stores the parsed label as Level,
    /// not the index.
    /// </summary>
    [Header("Editor")]
    public Dropdown UILevelDropdown;
    public Dropdown UITypeDropdown;
    /// <summary>
    /// Its index is the mode number 0 to 3 used by the switches in AddPack, LoadCurrent and Load
    /// and by the panel switch in its own listener.
    /// </summary>
    public Dropdown UIGameMode;
    public InputField UIID;
    public InputField UIMove;
    public InputField UIHardpoint;
    public InputField UINumberOfCandyType;
    [Header("Gift mode")]
    public Transform ParrentGiftMode;
    /// <summary>
    /// Each gift option label is a JSON array literal such as [1,2], which AddPack writes into the
    /// pack as it stands.
    /// </summary>
    public Dropdown UIGiftlist;
    public Dropdown UIGiftCol;
    [Header("Feed Mode")]
    public Transform ParrentFeedMode;
    public InputField UINumberOfFish;
    public InputField UIPercentFish;
    [Header("Locket Mode")]
    public Transform ParrentLocketMode;
    /// <summary>
    /// Entries 0 to NumberOfLocket.value are read by AddPack, and a loaded map fills one entry per
    /// locket, so the array needs at least that many.
    /// </summary>
    public LocketEdit[] EditRange;
    /// <summary>
    /// Its index plus one is the number of lockets AddPack writes; its listener shows that many of
    /// the ParrentTypeLocket panels.
    /// </summary>
    public Dropdown NumberOfLocket;
    /// <summary>
    /// The NumberOfLocket listener indexes entries 0 to 2, so at least three are needed.
    /// </summary>
    public Transform[] ParrentTypeLocket;

    [Header("Baking Mode")]
    public Transform ParrentBakingMode;
    public Dropdown Reward;
    public InputField NumberCollectNumCommon;
    public InputField NumberCollectNumCupCake;
    public InputField SpawnNumCream;
    public InputField SpawnRateCream;
    public Toggle IsHaveCream;
    public Toggle IsHaveCommon;
    public Toggle IsHaveCupCake;
    /// <summary>
    /// Two listeners are attached to UINumberJellyMode in Awake: the first rebuilds that many
    /// JellyEdit rows, the second turns jelly mode on or, for index 0, resets it. The index itself,
    /// not its label, is the row count.
    /// </summary>
    [Header("Jelly mode")]
    public Dropdown UINumberJellyMode;
    // Generated Variable
    protected int Move;
    protected int TypeSelect;
    protected int Level;
    /// <summary>
    /// Grid size, set by the slider listeners and, when a map is loaded, from its tiles array;
    /// DoCreate, AddPack and the JellyEdit tile index all read it.
    /// </summary>
    public int row;
    public int column;
    protected int hardpoint;
    protected int NumberOfCandyType;
    protected int NumberOfFish;
    protected int PercentFish;
    public Transform GroupJellyMode;
    public Transform GroupNormalMode;
    /// <summary>
    /// Every chocolate made by CreateSpawnChocolate is added here, so ResetMode and the jelly row
    /// listener can destroy them all at once.
    /// </summary>
    public List<Transform> ChocolateShowed = new List<Transform>();
    private int bakingMode;
    /// <summary>
    /// Parallel to JellyTransform: entry i holds the controls inside row object i, and AddPack
    /// writes one ChocolateCat entry per item.
    /// </summary>
    List<JellyEdit> JellyEditMode = new List<JellyEdit>();

    /// <summary>
    /// Tile kinds in the same order as the UITypeDropdown options Awake adds, so the dropdown index
    /// indexes this array in GetSprite.
    /// </summary>
    public ItemsLoad[] itemCreate;
    public GridLayoutGroup ParrentLayout;
    /// <summary>
    /// Tile IDs as [row][column]. It stays null until a map is made or loaded, and while null
    /// DoCreate() returns at once and DoPlay does nothing.
    /// </summary>
    int[][] arrayValue;
    /// <summary>
    /// A second layer of the same shape, written instead of arrayValue when jelly mode is on and
    /// CurrentArray is 1.
    /// </summary>
    int[][] JellyValue;
    List<Transform> JellyTransform = new List<Transform>();
    /// <summary>
    /// ChocolateCatPrefab needs a RectTransform for its size. ChocolateAddPrefab needs at least
    /// five children in the order Direction, Col, Row, Type and Draw button, since the jelly row
    /// listener reads them by index.
    /// </summary>
    public Transform ChocolateCatPrefab, ChocolateAddPrefab, ParrentJellyEdit, ParrentChocolateShower;
    [Space]
    public Slider rowMatch;
    public Slider columnMatch;

    /// <summary>
    /// Set by DoNew, DoAdd and DoSub, and to None by DoPlay, DoEdit and Merge; GetSprite decides
    /// what a tile write does from it.
    /// </summary>
    protected stateAction actionEditor;

    [Header("Prefabs")]
    public Transform GridPrefab;
    /// <summary>
    /// Tile objects in creation order. The same list object is handed to every JellyEdit row, and
    /// after Awake it is only cleared and refilled, never replaced.
    /// </summary>
    List<Transform> gridPrefabs;
    bool IsJellyMode;
    /// <summary>
    /// 0 shows and edits arrayValue, 1 shows and edits JellyValue; only ChangeArray sets it to 1.
    /// </summary>
    public int CurrentArray;
    /// <summary>
    /// Flips between the two layers, but only while mode equals
    /// GameConsts.DEFAULT_MODE_BAKING_TYPE_ID and jelly mode is on. DoCreate() keeps both arrays
    /// and only rebuilds the tile objects, then UpdateSprite is called on each tile's GridContents.
    /// </summary>
    public void ChangeArray()
    {
        if (mode != GameConsts.DEFAULT_MODE_BAKING_TYPE_ID || !IsJellyMode)
            return;

        if (CurrentArray == 0)
        {
            CurrentArray = 1;
        }
        else CurrentArray = 0;

        
        DoCreate();
        for (int i = 0; i < gridPrefabs.Count; i++)
        {
            gridPrefabs[i].GetComponent<GridContents>().UpdateSprite();
        }
    }

    /// <summary>
    /// Returns the editor to the base layer with jelly mode off and no chocolates. Tiles are
    /// rebuilt and refreshed only when the jelly layer was in view or jelly mode was on; otherwise
    /// CurrentArray is just held at 0. The mode listener calls this for modes 0 to 2, as do DoNew,
    /// ResetALL and the jelly count listener for index 0.
    /// </summary>
    void ResetMode()
    {
        if (CurrentArray != 0 || IsJellyMode)
        {
            CurrentArray = 0;

            // If arrayValue is still null, DoCreate returns without touching the tiles and the
            // refresh runs over whatever tiles already exist.
            DoCreate();
            for (int i = 0; i < gridPrefabs.Count; i++)
            {
                gridPrefabs[i].GetComponent<GridContents>().UpdateSprite();
            }
        }
        else CurrentArray = 0;

        IsJellyMode = false;
        for (int i = 0; i < ChocolateShowed.Count; i++)
        {
            Destroy(ChocolateShowed[i].gameObject);
        }
        ChocolateShowed.Clear();
    }
    /// <summary>
    /// Assigning a UI value fires its onValueChanged listener when the value actually changes. The
    /// sliders therefore set row and column to 9, and the text fields reset the parsed counters.
    /// Tiles are destroyed first, then a blank grid of that size is made, as New does (the old
    /// map's arrays may be of another size, and the grid is built from them).
    /// </summary>
    public void ResetALL()
    {
        UIGiftCol.value = 0;
        UIGiftlist.value = 0;
        UINumberJellyMode.value = 0;
        UINumberOfFish.text = "0";
        UINumberOfCandyType.text = "0";
        UIPercentFish.text = "0";
        rowMatch.value = 9;
        columnMatch.value = 9;
        NumberOfLocket.value = 0;
        SpawnNumCream.text = string.Empty;
        SpawnRateCream.text = string.Empty;
        NumberCollectNumCupCake.text = string.Empty;
        NumberCollectNumCommon.text = string.Empty;

        IsHaveCommon.isOn = false;
        IsHaveCupCake.isOn = false;
        IsHaveCream.isOn = false;
        for (int i = 0; i < gridPrefabs.Count; i++)
        {
            Destroy(gridPrefabs[i].gameObject);
        }
        gridPrefabs.Clear();
        // DoCreate(true) fills each row with zeros, so only the outer arrays are made here, sized
        // by the row value the slider listener has just set.
        arrayValue = new int[row][];
        JellyValue = new int[row][];
        DoCreate(true);
        ResetMode();
    }

    /// <summary>
    /// Makes one chocolate under ParrentChocolateShower, sized withHeight.x by withHeight.y and
    /// turned by Rotation, adds it to ChocolateShowed and returns it through transformCreated.
    /// position is treated as a corner, and the centre is placed half the size away from it.
    /// </summary>
    public void CreateSpawnChocolate(Vector3 position, Vector3 withHeight, Vector2 distance, Vector3 Rotation, out Transform transformCreated)
    {

        GameObject item = Instantiate(ChocolateCatPrefab.gameObject);
        item.transform.SetParent(ParrentChocolateShower);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.GetComponent<RectTransform>().sizeDelta = new Vector2(withHeight.x, withHeight.y);
        transformCreated = item.transform;
        // Up and down keep the box upright: a 100 by 200 chocolate at p is centred at p + (50,
        // -100). Left and right turn it a quarter, so width and height swap in the offset and it
        // is centred at p + (100, -50).
        if (Rotation == Vector3.up)
        {
            item.transform.localEulerAngles = Vector3.forward * 0;
            item.transform.localPosition = position + new Vector3(withHeight.x, (-withHeight.y)) / 2;
        }
        else if (Rotation == Vector3.left)
        {
            item.transform.localEulerAngles = Vector3.forward * 90;
            item.transform.localPosition = position + new Vector3(withHeight.y, (-withHeight.x)) / 2;
        }
        else if (Rotation == Vector3.down)
        {
            item.transform.localEulerAngles = Vector3.forward * 180;
            item.transform.localPosition = position + new Vector3(withHeight.x, (-withHeight.y)) / 2;
        }
        else
        {
            item.transform.localEulerAngles = Vector3.forward * -90;
            item.transform.localPosition = position + new Vector3(withHeight.y, (-withHeight.x)) / 2;
        }
        ChocolateShowed.Add(transformCreated);

    }
    /// <summary>
    /// Only removes the entry from the list; the caller destroys the object.
    /// </summary>
    public void DeleteChocolate(Transform transformCreated)
    {
        ChocolateShowed.Remove(transformCreated);
    }
    /// <summary>
    /// Fills the dropdowns, binds each control to its field, sets the sliders so row and column get
    /// a value, then loads the map config and the last saved pack. The listeners are registered
    /// first because the slider assignments and the loaders rely on their change events.
    /// </summary>
    private void Awake()
    {
        // AddOptions appends, so these labels follow any options already set on the dropdown.
        UILevelDropdown.AddOptions(new List<string>(new string[]
        {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
        }));
        // Each type option shows the item ID as its label and the item sprite as its image, in
        // itemCreate order.
        List<Dropdown.OptionData> datatype = new List<Dropdown.OptionData>();
        for (int i = 0; i < itemCreate.Length; i++)
        {
            datatype.Add(new Dropdown.OptionData(itemCreate[i].IdItem.ToString(), itemCreate[i].SpriteItem));
        }
        // Gift list labels: for each first value 1 to 3 comes "[i]", then for each second value
        // "[i,f]" followed by its three "[i,f,g]". That gives 3 × (1 + 3 × 4) = 39 labels,
        // starting "[1]", "[1,1]", "[1,1,1]".
        List<string> type = new List<string>();
        for (int i = 1; i < 4; i++)
        {
            type.Add(string.Format("[{0}]", i));
            for (int f = 1; f < 4; f++)
            {
                type.Add(string.Format("[{0},{1}]", i, f));
                for (int g = 1; g < 4; g++)
                {
                    type.Add(string.Format("[{0},{1},{2}]", i, f, g));
                }
            }
        }
        UIGiftlist.AddOptions(type);
        // AddOptions has made its own option entries, so the list can be cleared and reused; the
        // same nesting over 1 to 8 gives 8 × (1 + 8 × 9) = 584 gift column labels.
        type.Clear();
        for (int i = 1; i < 9; i++)
        {
            type.Add(string.Format("[{0}]", i));
            for (int f = 1; f < 9; f++)
            {
                type.Add(string.Format("[{0},{1}]", i, f));
                for (int g = 1; g < 9; g++)
                {
                    type.Add(string.Format("[{0},{1},{2}]", i, f, g));
                }
            }
        }
        UIGiftCol.AddOptions(type);
        UIGameMode.AddOptions(new List<string>(new string[]
        {
            "FEED",
            "GIFT",
            "LOCKET",
            "BAKING",
        }));

        Reward.AddOptions(new List<string>(new string[]
        {
            "Common",
            "Rare",
            "Legendary",
        }));
        UITypeDropdown.AddOptions(datatype);
        rowMatch.onValueChanged.AddListener((arg0) =>
        {
            row = (int)arg0;
        });
        columnMatch.onValueChanged.AddListener((arg0) =>
        {
            column = (int)arg0;
        });
        UIID.onValueChanged.AddListener((arg0) =>
        {
            ID = arg0;
        });
        // int.Parse throws on empty or non-numeric text, in which case Move keeps its old value;
        // the other number fields behave the same way.
        UIMove.onValueChanged.AddListener((arg0) =>
        {
            Move = int.Parse(arg0);
        });
        UILevelDropdown.onValueChanged.AddListener((arg0) =>
        {
            // The label is parsed, so Level runs 1 to 14 for the labels appended above.
            Level = int.Parse(UILevelDropdown.options[arg0].text);
        });


        UIHardpoint.onValueChanged.AddListener((arg0) =>
        {
            hardpoint = int.Parse(arg0);
        });
        // For index k, panels 0 to k are shown and the rest hidden: index 1 shows panels 0 and 1
        // and hides panel 2.
        NumberOfLocket.onValueChanged.AddListener((arg0) =>
        {
            for (int i = 0; i < 3; i++)
            {
                if (i <= arg0)
                    ParrentTypeLocket[i].gameObject.SetActive(true);
                else ParrentTypeLocket[i].gameObject.SetActive(false);
            }
        });
        // Rebuilds the chocolate rows from scratch: old row objects and their JellyEdit entries
        // are dropped, arg0 new rows are made from ChocolateAddPrefab, and every drawn chocolate
        // is destroyed.
        UINumberJellyMode.onValueChanged.AddListener((arg0) =>
        {

            for (int i = 0; i < JellyTransform.Count; i++)
            {
                Destroy(JellyTransform[i].gameObject);
            }
            JellyTransform.Clear();
            JellyEditMode.Clear();
            for (int i = 0; i < arg0; i++)
            {
                GameObject item = Instantiate(ChocolateAddPrefab.gameObject);
                item.transform.SetParent(ParrentJellyEdit);
                item.transform.localScale = Vector3.one;

                JellyEdit edit = new JellyEdit();
                edit.Direction = item.transform.GetChild(0).GetComponentInChildren<Dropdown>();
                edit.Col = item.transform.GetChild(1).GetComponentInChildren<InputField>();
                edit.Row = item.transform.GetChild(2).GetComponentInChildren<InputField>();
                edit.Type = item.transform.GetChild(3).GetComponentInChildren<Dropdown>();
                edit.Draw = item.transform.GetChild(4).GetComponent<Button>();
                // Each row gets its own click handler and the shared tile list.
                edit.DrawItem(gridPrefabs, this);
                JellyEditMode.Add(edit);
                JellyTransform.Add(item.transform);
            }

            for (int i = 0; i < ChocolateShowed.Count; i++)
            {
                Destroy(ChocolateShowed[i].gameObject);
            }
            ChocolateShowed.Clear();
        });
        // Stores the mode and shows the matching settings panel. The mode equal to
        // GameConsts.DEFAULT_MODE_BAKING_TYPE_ID turns jelly mode on, making JellyValue if it is
        // still null. Cases 0 to 2 then call ResetMode, which turns jelly mode off and clears any
        // chocolates; case 3 keeps them.
        UIGameMode.onValueChanged.AddListener((arg0) =>
        {
            mode = arg0;
            IsJellyMode = false;
            if (mode == GameConsts.DEFAULT_MODE_BAKING_TYPE_ID)
            {
                // A null layer is sized from the current row and column so GetSprite can write
                // into it straight away.
                if (JellyValue == null)
                {
                    JellyValue = new int[row][];
                    for (int i = 0; i < row; i++)
                        JellyValue[i] = new int[column];
                }
                IsJellyMode = true;
            }
            switch (arg0)
            {
                case 0:
                    ParrentGiftMode.gameObject.SetActive(false);
                    ParrentFeedMode.gameObject.SetActive(true);
                    ParrentBakingMode.gameObject.SetActive(false);
                    ParrentLocketMode.gameObject.SetActive(false);
                    ResetMode();
                    break;
                case 1:
                    ParrentGiftMode.gameObject.SetActive(true);
                    ParrentFeedMode.gameObject.SetActive(false);
                    ParrentBakingMode.gameObject.SetActive(false);
                    ParrentLocketMode.gameObject.SetActive(false);
                    ResetMode();
                    break;
                case 2:
                    ParrentGiftMode.gameObject.SetActive(false);
                    ParrentFeedMode.gameObject.SetActive(false);
                    ParrentBakingMode.gameObject.SetActive(false);
                    ParrentLocketMode.gameObject.SetActive(true);
                    ResetMode();
                    break;
                case 3:
                    ParrentGiftMode.gameObject.SetActive(false);
                    ParrentFeedMode.gameObject.SetActive(false);
                    ParrentBakingMode.gameObject.SetActive(true);
                    ParrentLocketMode.gameObject.SetActive(false);
                    break;

                default:
                    break;
            }
        });
        UINumberOfCandyType.onValueChanged.AddListener((arg0) =>
        {
            NumberOfCandyType = int.Parse(arg0);
        });
        UINumberOfFish.onValueChanged.AddListener((arg0) =>
        {
            NumberOfFish = int.Parse(arg0);
        });
        UIPercentFish.onValueChanged.AddListener((arg0) =>
        {
            PercentFish = int.Parse(arg0);
        });
        // Runs after the row rebuild registered above: index 0 drops jelly mode through ResetMode,
        // and any other index turns it on without touching CurrentArray.
        UINumberJellyMode.onValueChanged.AddListener((arg0) =>
        {
            if (arg0 == 0)
            {
                ResetMode();
            }
            else IsJellyMode = true;

        });
        // Must exist before the loaders below, since Load rebuilds tiles into it.
        gridPrefabs = new List<Transform>();

        // Setting the sliders fires their listeners and gives row and column 5 before any grid
        // exists, unless a slider already sits at 5.
        rowMatch.value = 5;
        columnMatch.value = 5;

        // The map lists are loaded first so DoEdit can search them; Load then restores the last
        // saved pack, if PlayerPrefs holds one.
        loadMapConfig();
        Load();
    }

    /// <summary>
    /// Turns jelly mode on at the base layer, making a blank JellyValue of the current size when
    /// there is none; the loaders call it before replacing JellyValue with the map's jellies.
    /// </summary>
    void OpenJellymode()
    {
        if (JellyValue == null)
        {
            JellyValue = new int[row][];
            for (int i = 0; i < row; i++)
                JellyValue[i] = new int[column];
        }
        IsJellyMode = true;
        CurrentArray = 0;
    }
    /// <summary>
    /// Clearing editedPack keeps AddPack from carrying the old map's Jamjar and Cookie goals into
    /// the new map.
    /// </summary>
    public void DoNew()
    {
        actionEditor = stateAction.New;
        editedPack = null;
        ResetMode();
        DoActionEditor();
    }

    /// <summary>
    /// Only sets the action; GetSprite applies it on the next tile write.
    /// </summary>
    public void DoAdd()
    {
        actionEditor = stateAction.Add;
    }

    public void DoSub()
    {
        actionEditor = stateAction.Sub;
    }

    /// <summary>
    /// Only New does work here: it allocates both outer arrays at the current row count, and
    /// DoCreate(true) fills each row and rebuilds the tiles.
    /// </summary>
    void DoActionEditor()
    {
        switch (actionEditor)
        {
            case stateAction.Add:
                break;
            case stateAction.New:
                arrayValue = new int[row][];
                JellyValue = new int[row][];
                DoCreate(true);
                break;
            case stateAction.Save:
                break;
            case stateAction.Sub:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the tile objects for a row by column grid. With isCreate false the arrays are kept,
    /// and a null arrayValue stops it early. With isCreate true every row of arrayValue and
    /// JellyValue is replaced by zeros, so both outer arrays must already hold row entries.
    /// </summary>
    public void DoCreate(bool isCreate = false)
    {
        if (!isCreate && arrayValue == null)
            return;
        // A fixed column count makes the layout wrap after column tiles, so the flat list of tiles
        // shows as a grid.
        ParrentLayout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        ParrentLayout.constraintCount = column;
        // Removing from the front and destroying each object empties the list before the new tiles
        // are added.
        while (gridPrefabs.Count > 0)
        {
            Transform tranformCreated = gridPrefabs[0];
            gridPrefabs.Remove(tranformCreated);
            Destroy(tranformCreated.gameObject);
        }
        // Tiles are added row by row, so tile i * column + j is cell (i, j), the index JellyEdit
        // relies on.
        for (int i = 0; i < row; i++)
        {
            if (isCreate)
            {
                arrayValue[i] = new int[column];
                JellyValue[i] = new int[column];
            }
            for (int j = 0; j < column; j++)
            {
                var gridTiles = Instantiate(GridPrefab.gameObject, transform.position, Quaternion.Euler(Vector3.zero));
                gridTiles.transform.SetParent(ParrentLayout.transform);
                gridTiles.transform.localScale = Vector3.one;
                gridTiles.GetComponent<GridContents>().Init(i, j, this);
                gridPrefabs.Add(gridTiles.transform);
            }
        }
    }
    /// <summary>
    /// Writes the current action into cell (x, y) and returns the sprite the tile should show. Add
    /// stores the selected item's ID and returns its sprite; if the ID does not parse or the
    /// selected index is outside itemCreate, the cell gets 0 and null is returned. Sub clears the
    /// cell in the selected layer, and every other action, None included, clears the cell in
    /// arrayValue.
    /// </summary>
    public Sprite GetSprite(int x, int y)
    {
        Sprite a;
        switch (actionEditor)
        {
            case stateAction.Add:
                try
                {
                    // The base layer is used unless jelly mode is on and CurrentArray is 1;
                    // UpdateSprite applies the same test.
                    if (CurrentArray == 0 || !IsJellyMode)
                        arrayValue[x][y] = int.Parse(itemCreate[UITypeDropdown.value].IdItem);
                    else
                        JellyValue[x][y] = int.Parse(itemCreate[UITypeDropdown.value].IdItem);
                    a = itemCreate[UITypeDropdown.value].SpriteItem;
                }
                catch
                {
                    if (CurrentArray == 0 || !IsJellyMode)
                        arrayValue[x][y] = 0;
                    else
                        JellyValue[x][y] = 0;
                    a = null;
                }
                break;
            case stateAction.Sub:
                if (CurrentArray == 0 || !IsJellyMode)
                    arrayValue[x][y] = 0;
                else
                    JellyValue[x][y] = 0;
                return null;
            default:
                arrayValue[x][y] = 0;
                return null;
        }
        return a;
    }

    /// <summary>
    /// The last JSON text built by AddPack or read back by Merge; Save, DoPlay and SaveMapConfig
    /// use it.
    /// </summary>
    public string pack;
    /// <summary>
    /// Mode index 0 to 3, set by the mode listener, AddPack and Merge; SaveMapConfig picks the
    /// target list by it.
    /// </summary>
    int mode;

    #region Save File
    /// <summary>
    /// Map lists by mode, read by loadMapConfig. SaveMapConfig adds to them and writes all of them
    /// back, together with tutorialPack as it was read.
    /// </summary>
    List<object> giftPack;
    List<object> feedPack;
    List<object> locketPack;
    List<object> bakingPack;
    object tutorialPack;
    #endregion
    /// <summary>
    /// Set from UIID by its listener; DoEdit needs it non-empty.
    /// </summary>
    protected string ID = string.Empty;
    // The map last loaded into the form (Edit or the restored Save); New clears it.
    Dictionary<string, object> editedPack;
    /// <summary>
    /// Builds the map JSON by string concatenation in a fixed key order: HardPoint, ID, lvl, tiles,
    /// the mode's own keys, then Common, which closes the object, so every piece before Common ends
    /// with a comma. The ID, dropdown labels and goal texts are inserted as typed, so each must
    /// already be valid JSON where it lands. The text is kept in pack and the mode in mode.
    /// </summary>
    void AddPack()
    {

        string packcurrent = string.Empty;

        packcurrent = "{\"HardPoint\":" + hardpoint.ToString() + ",";
        packcurrent += "\"ID\":\"" + ID.ToString() + "\",";
        packcurrent += "\"lvl\":" + Level.ToString() + ",";
        // Rows become nested arrays with no spaces: a 2 by 3 grid holding 1,0,2 and 0,0,0 gives
        // [[1,0,2],[0,0,0]].
        string editorArray = "[";
        for (int i = 0; i < row; i++)
        {
            editorArray += "[";
            for (int j = 0; j < column; j++)
            {
                editorArray += arrayValue[i][j].ToString();
                if (j != (column - 1))
                    editorArray += ",";
            }
            editorArray += "]";
            if (i != (row - 1))
                editorArray += ",";
        }
        editorArray += "]";
        packcurrent += "\"tiles\":" + editorArray + ",";
        switch (UIGameMode.value)
        {
            case 0:
                packcurrent += "\"NumOfFish\":" + NumberOfFish.ToString() + ",";
                packcurrent += "\"FishSpawnPercent\":" + PercentFish.ToString() + ",";
                break;
            case 1:
                // The option label, such as [1,2], is written as the JSON array itself.
                packcurrent += "\"GiftList\" : " + UIGiftlist.options[UIGiftlist.value].text + ",";
                packcurrent += "\"GiftCol\" : " + UIGiftCol.options[UIGiftCol.value].text + ",";
                break;
            case 2:

                // NumberOfLocket index k writes k + 1 objects, and the last one closes the array
                // with "]," so the next key can follow: index 1 gives "LocketList" :
                // [{...},{...}],.
                for (int i = 0; i < NumberOfLocket.value + 1; i++)
                {
                    if (i == 0)
                        packcurrent += "\"LocketList\" : [";
                    // Col, Row and HP are read from each field's displayed Text component rather
                    // than from InputField.text.
                    packcurrent += "{\"Type\" : " + EditRange[i].Type.options[EditRange[i].Type.value].text + ",\"Col\" : " + EditRange[i].Col.textComponent.text + ",";
                    packcurrent += "\"Row\" : " + EditRange[i].Row.textComponent.text + ",\"HP\" : " + EditRange[i].HP.textComponent.text + "}";
                    if (i < (NumberOfLocket.value))
                        packcurrent += ",";
                    else
                    if (i == NumberOfLocket.value)
                        packcurrent += "],";
                }
                break;
            case 3:
                // Jellies and chocolates are written only when the jelly row count is not 0: the
                // whole JellyValue grid goes out as "jellies", and each JellyEdit row becomes one
                // ChocolateCat entry with Direction quoted as its label.
                if (UINumberJellyMode.value != 0)
                {
                    string jelliesArray = "[";
                    for (int i = 0; i < row; i++)
                    {
                        jelliesArray += "[";
                        for (int j = 0; j < column; j++)
                        {
                            jelliesArray += JellyValue[i][j].ToString();
                            if (j != (column - 1))
                                jelliesArray += ",";
                        }
                        jelliesArray += "]";
                        if (i != (row - 1))
                            jelliesArray += ",";
                    }
                    jelliesArray += "]";
                    packcurrent += "\"jellies\":" + jelliesArray + ",";
                    for (int i = 0; i < JellyEditMode.Count; i++)
                    {
                        if (i == 0)
                            packcurrent += "\"ChocolateCat\" : [";
                        packcurrent += "{\"Type\" : " + JellyEditMode[i].Type.options[JellyEditMode[i].Type.value].text + ",\"Col\" : " + JellyEditMode[i].Col.textComponent.text + ",";
                        packcurrent += "\"Row\" : " + JellyEditMode[i].Row.textComponent.text + ",\"Direction\" : \"" + JellyEditMode[i].Direction.options[JellyEditMode[i].Direction.value].text + "\"}";
                        if (i < (JellyEditMode.Count - 1))
                            packcurrent += ",";
                        else
                        if (i == (JellyEditMode.Count - 1))
                            packcurrent += "],";
                    }
                }
                // Each checked toggle adds its goal. The field text is inserted raw, so the common
                // collect number must be an array literal such as [3,4], the form the loaders
                // write into that field.
                if (IsHaveCommon.isOn)
                {
                    packcurrent += "\"Normal\" :{\"CollectNum\" : " + NumberCollectNumCommon.text + "},";
                }
                if (IsHaveCream.isOn)
                {
                    packcurrent += "\"Cream\" :{\"SpawnNum\": " + SpawnNumCream.text + ",\"SpawnRate\": " + SpawnRateCream.text + "},";
                }
                if (IsHaveCupCake.isOn)
                {
                    packcurrent += "\"Cupcake\" :{\"CollectNum\": " + NumberCollectNumCupCake.text + "},";
                }
                // Goals the form has no fields for (jam jars, cookies) are kept from the map being edited.
                foreach (string key in new[] { "Jamjar", "Cookie" })
                    if (editedPack != null && editedPack.ContainsKey(key))
                        packcurrent += "\"" + key + "\":" + Json.Serialize(editedPack[key]) + ",";
                packcurrent += "\"Reward\" : \"" + Reward.options[Reward.value].text + "\",";
                break;
            default:
                break;
        }
        // Common is written for every mode and closes the object.
        packcurrent += "\"Common\":{\"GameTurn\":" + Move.ToString() + ",\"NumOfCandyTypes\":" + NumberOfCandyType.ToString() + "}}";
        pack = packcurrent;
        mode = UIGameMode.value;
    }

    /// <summary>
    /// Needs a grid. Editing stops, the pack is built, Save stores it (building it again), and the
    /// game starts with it in the mode AddPack recorded.
    /// </summary>
    public void DoPlay()
    {
        if (arrayValue == null || arrayValue.Length == 0)
            return;
        actionEditor = stateAction.None;
        AddPack();
        Save();
        StartMode(mode, pack);
    }
    /// <summary>
    /// Looks up ID in the feed, gift, locket and baking lists in that order and loads the first
    /// match with its mode index. ResetALL runs before the search, so an ID found in no list leaves
    /// a blank form; the empty-ID check shows an alert and returns before anything is reset.
    /// </summary>
    public void DoEdit()
    {
        if (string.IsNullOrEmpty(ID))
        {
            AppManager.ShowAlert("Thông báo", "Vui lòng nhập Map ID", null);
            return;
        }
        ResetALL();
        actionEditor = stateAction.None;
        object pack = null;
        // IDs are compared as strings, so a numeric ID in the file matches the digits typed into
        // UIID.
        for (int i = 0; i < feedPack.Count; i++)
        {
            var packed = feedPack[i] as Dictionary<string, object>;
            if (packed["ID"].ToString() == ID)
            {
                pack = feedPack[i];
                break;
            }
        }

        if (pack != null)
        {
            LoadCurrent(pack as Dictionary<string, object>, 0);
            return;
        }

        for (int i = 0; i < giftPack.Count; i++)
        {
            var packed = giftPack[i] as Dictionary<string, object>;
            if (packed["ID"].ToString() == ID)
            {
                pack = giftPack[i];
                break;
            }
        }

        if (pack != null)
        {
            LoadCurrent(pack as Dictionary<string, object>, 1);
            return;
        }

        for (int i = 0; i < locketPack.Count; i++)
        {
            var packed = locketPack[i] as Dictionary<string, object>;
            if (packed["ID"].ToString() == ID)
            {
                pack = locketPack[i];
                break;
            }
        }

        if (pack != null)
        {
            LoadCurrent(pack as Dictionary<string, object>, 2);
            return;
        }

        for (int i = 0; i < bakingPack.Count; i++)
        {
            var packed = bakingPack[i] as Dictionary<string, object>;
            if (packed["ID"].ToString() == ID)
            {
                pack = bakingPack[i];
                break;
            }
        }

        if (pack != null)
        {
            LoadCurrent(pack as Dictionary<string, object>, 3);
            return;
        }
    }

    /// <summary>
    /// Finds the sprite for the ID stored at cell (x, y) in the selected layer by comparing each
    /// IdItem with the number's string form. A value with no matching item, such as 0 when no item
    /// has ID "0", gives null.
    /// </summary>
    public Sprite UpdateSprite(int x, int y)
    {
        for (int i = 0; i < itemCreate.Length; i++)
        {
            if (CurrentArray == 0 || !IsJellyMode)
            {
                if (itemCreate[i].IdItem == arrayValue[x][y].ToString())
                {
                    return itemCreate[i].SpriteItem;
                }
            }
            else
            if (itemCreate[i].IdItem == JellyValue[x][y].ToString())
            {
                return itemCreate[i].SpriteItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Fills the whole form from one parsed map. The mode is set first so its listener shows the
    /// right panel and, for modes 0 to 2, resets jelly state. Text fields come next so their parse
    /// listeners update the fields, then the tile grid is rebuilt, and last the mode's own keys are
    /// applied. Any failure is rethrown as a new Exception carrying only the message.
    /// </summary>
    public void LoadCurrent(Dictionary<string, object> pack, int Mode)
    {
        try
        {
            editedPack = pack;
            // Assigning the index the dropdown already has fires no listener.
            UIGameMode.value = Mode;


            UIHardpoint.text = pack["HardPoint"].ToString();
            UIID.text = pack["ID"].ToString();

            // Levels are matched by label, and a level with no matching label falls back to index
            // 0.
            int LvlIndex = UILevelDropdown.options.FindIndex(x => x.text == pack["lvl"].ToString());
            UILevelDropdown.value = LvlIndex >= 0 ? LvlIndex : 0;
            var commonpack = pack["Common"] as Dictionary<string, object>;
            UIMove.text = commonpack["GameTurn"].ToString();
            UINumberOfCandyType.text = commonpack["NumOfCandyTypes"].ToString();

            var value = pack["tiles"] as List<object>;
            var tiles = value.ToArray();
            // Values pass through Convert.ToInt16, so each must fit in a short. row becomes the
            // number of rows and column the length of the first row, which must exist.
            arrayValue = new int[tiles.Length][];
            for (int i = 0; i < tiles.Length; i++)
            {
                List<object> items = tiles[i] as List<object>;
                arrayValue[i] = new int[items.Count];
                for (int j = 0; j < items.Count; j++)
                {
                    arrayValue[i][j] = Convert.ToInt16(items[j]);
                }
            }
            row = tiles.Length;
            column = arrayValue[0].Length;

            // DoCreate(false) keeps the parsed arrays and only rebuilds tiles at the new size;
            // each tile is refreshed after that.
            DoCreate(false);
            for (int i = 0; i < gridPrefabs.Count; i++)
            {
                gridPrefabs[i].GetComponent<GridContents>().UpdateSprite();
            }
            #region Gift
            switch (Mode)
            {
                case 0:
                    UINumberOfFish.text = pack["NumOfFish"].ToString();
                    UIPercentFish.text = pack["FishSpawnPercent"].ToString();
                    break;
                case 1:
                    // The stored list is turned back into a dropdown label, so [1,2] becomes
                    // "[1,2]". An empty list yields only "[", which matches no label, so index 0
                    // is chosen.
                    var value1 = pack["GiftList"] as List<object>;
                    var array1 = value1.ToArray();
                    string giftlist = "[";
                    for (int i = 0; i < array1.Length; i++)
                    {
                        giftlist += array1[i];
                        if (i < array1.Length - 1)
                        {
                            giftlist += ",";
                        }
                        else giftlist += "]";
                    }
                    int GiftList = UIGiftlist.options.FindIndex(x => x.text == giftlist);
                    UIGiftlist.value = GiftList >= 0 ? GiftList : 0;

                    var value1col = pack["GiftCol"] as List<object>;
                    var arraycol = value1col.ToArray();
                    string giftcol = "[";
                    for (int i = 0; i < arraycol.Length; i++)
                    {
                        giftcol += arraycol[i];
                        if (i < arraycol.Length - 1)
                        {
                            giftcol += ",";
                        }
                        else giftcol += "]";
                    }
                    int GiftCol = UIGiftCol.options.FindIndex(x => x.text == giftcol);
                    UIGiftCol.value = GiftCol >= 0 ? GiftCol : 0;
                    break;
                #endregion
                #region Locket case 2:
                case 2:
                    var value2 = pack["LocketList"] as List<object>;

                    // The locket count is matched against the NumberOfLocket labels, and locket i
                    // fills EditRange[i].
                    int locketnumber = NumberOfLocket.options.FindIndex(x => x.text == value2.Count.ToString());

                    NumberOfLocket.value = locketnumber >= 0 ? locketnumber : 0;
                    for (int i = 0; i < value2.Count; i++)
                    {
                        Dictionary<string, object> locketPack = value2[i] as Dictionary<string, object>;
                        int locket = EditRange[i].Type.options.FindIndex(x => x.text == locketPack["Type"].ToString());
                        EditRange[i].Type.value = locket >= 0 ? locket : 0;
                        EditRange[i].Col.text = locketPack["Col"].ToString();
                        EditRange[i].Row.text = locketPack["Row"].ToString();
                        EditRange[i].HP.text = locketPack["HP"].ToString();
                    }
                    break;
                #endregion
                #region Baking
                case 3:
                    // Goal toggles start off, so only goals present in the map are turned on.
                    IsHaveCommon.isOn = false;
                    IsHaveCupCake.isOn = false;
                    IsHaveCream.isOn = false;
                    if (pack.ContainsKey("jellies"))
                    {
                        // OpenJellymode turns jelly mode on; JellyValue is then replaced by the
                        // map's own grid, whatever its size.
                        OpenJellymode();
                        var value31 = pack["jellies"] as List<object>;
                        var tiles31 = value31.ToArray();
                        JellyValue = new int[tiles31.Length][];
                        for (int i = 0; i < tiles31.Length; i++)
                        {
                            List<object> items = tiles31[i] as List<object>;
                            JellyValue[i] = new int[items.Count];
                            for (int j = 0; j < items.Count; j++)
                            {
                                JellyValue[i][j] = Convert.ToInt16(items[j]);
                            }
                        }

                        var value31x = pack["ChocolateCat"] as List<object>;
                        // The count is matched against the UINumberJellyMode labels. Assigning it
                        // fires the row listener, which builds the JellyEdit rows that the loop
                        // below fills, so the loop needs that index to differ from the current
                        // one.
                        int numberJellycat = UINumberJellyMode.options.FindIndex(x => x.text == value31x.Count.ToString());
                       UINumberJellyMode.value = numberJellycat >= 0 ? numberJellycat : 0;

                        for (int i = 0; i < value31x.Count; i++)
                        {
                            Dictionary<string, object> locketPack = value31x[i] as Dictionary<string, object>;
                            int locket = JellyEditMode[i].Type.options.FindIndex(x => x.text == locketPack["Type"].ToString());
                            JellyEditMode[i].Type.value = locket >= 0 ? locket : 0;
                            JellyEditMode[i].Col.text = locketPack["Col"].ToString();
                            JellyEditMode[i].Row.text = locketPack["Row"].ToString();
                            locket = JellyEditMode[i].Direction.options.FindIndex(x => x.text == locketPack["Direction"].ToString());
                            JellyEditMode[i].Direction.value = locket >= 0 ? locket : 0;
                        }
                    }
                    // CollectNum is a list turned back into an array literal in the text field,
                    // the same form AddPack writes out raw.
                    if (pack.ContainsKey("Normal"))
                    {
                        IsHaveCommon.isOn = true;
                        var value32 = pack["Normal"] as Dictionary<string, object>;
                        var value31x = value32["CollectNum"] as List<object>;
                        var array31 = value31x.ToArray();
                        string collectList = "[";
                        for (int i = 0; i < array31.Length; i++)
                        {
                            collectList += array31[i];
                            if (i < array31.Length - 1)
                            {
                                collectList += ",";
                            }
                            else collectList += "]";
                        }
                        NumberCollectNumCommon.text = collectList;
                    }
                    if (pack.ContainsKey("Cupcake"))
                    {
                        IsHaveCupCake.isOn = true;
                        var value32 = pack["Cupcake"] as Dictionary<string, object>;
                        NumberCollectNumCupCake.text = value32["CollectNum"].ToString();
                    }
                    if (pack.ContainsKey("Cream"))
                    {
                        IsHaveCream.isOn = true;
                        var value33 = pack["Cream"] as Dictionary<string, object>;
                        SpawnNumCream.text = value33["SpawnNum"].ToString();
                        SpawnRateCream.text = value33["SpawnRate"].ToString();
                    }
                    // The reward is matched by label, with index 0 as the fallback.
                    int numberreward = Reward.options.FindIndex(x => x.text == (pack["Reward"].ToString()));
                    Reward.value = numberreward >= 0 ? numberreward : 0;
                    break;
                default:
                    break;
            }
            #endregion
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Restores the pack last stored by Save, in the mode stored with it, using the same steps as
    /// LoadCurrent; nothing happens when no pack is stored. The local mode hides the field, which
    /// the mode listener sets.
    /// </summary>
    public void Load()
    {
        try
        {
            // Both keys are written together by Save.
            if (PlayerPrefs.HasKey("[ModeGameSave]"))
            {
                string value = PlayerPrefs.GetString("[ModeGameSave]");
                var mode = PlayerPrefs.GetInt("[ModeGame]");
                var pack1 = Json.Deserialize(value) as Dictionary<string, object>;
                // Kept as editedPack so the Jamjar and Cookie goals survive the next AddPack.
                editedPack = pack1;

                UIGameMode.value = mode;


                UIHardpoint.text = pack1["HardPoint"].ToString();
                UIID.text = pack1["ID"].ToString();
                int LvlIndex = UILevelDropdown.options.FindIndex(x => x.text == pack1["lvl"].ToString());
                UILevelDropdown.value = LvlIndex >= 0 ? LvlIndex : 0;
                var commonpack = pack1["Common"] as Dictionary<string, object>;
                UIMove.text = commonpack["GameTurn"].ToString();
                UINumberOfCandyType.text = commonpack["NumOfCandyTypes"].ToString();

                var value1 = pack1["tiles"] as List<object>;
                var tiles = value1.ToArray();
                arrayValue = new int[tiles.Length][];
                for (int i = 0; i < tiles.Length; i++)
                {
                    List<object> items = tiles[i] as List<object>;
                    arrayValue[i] = new int[items.Count];
                    for (int j = 0; j < items.Count; j++)
                    {
                        arrayValue[i][j] = Convert.ToInt16(items[j]);
                    }
                }
                // The grid size follows the stored tiles, not the sliders.
                row = tiles.Length;
                column = arrayValue[0].Length;

                DoCreate(false);
                for (int i = 0; i < gridPrefabs.Count; i++)
                {
                    gridPrefabs[i].GetComponent<GridContents>().UpdateSprite();
                }
                #region Gift
                switch (mode)
                {
                    case 0:
                        UINumberOfFish.text = pack1["NumOfFish"].ToString();
                        UIPercentFish.text = pack1["FishSpawnPercent"].ToString();
                        break;
                    case 1:
                        var value2 = pack1["GiftList"] as List<object>;
                        var array = value2.ToArray();
                        string value1ss = "[";
                        for (int i = 0; i < array.Length; i++)
                        {
                            value1ss += array[i];
                            if (i < array.Length - 1)
                            {
                                value1ss += ",";
                            }
                            else value1ss += "]";
                        }
                        int index = UIGiftlist.options.FindIndex(x => x.text == value1ss);
                        UIGiftlist.value = index >= 0 ? index : 0;

                        var value1col = pack1["GiftCol"] as List<object>;
                        var arraycol = value1col.ToArray();
                        string value1col1 = "[";
                        for (int i = 0; i < arraycol.Length; i++)
                        {
                            value1col1 += arraycol[i];
                            if (i < arraycol.Length - 1)
                            {
                                value1col1 += ",";
                            }
                            else value1col1 += "]";
                        }
                        index = UIGiftCol.options.FindIndex(x => x.text == value1col1);
                        UIGiftCol.value = index >= 0 ? index : 0;
                        break;
                    #endregion
                    #region Locket case 2:
                    case 2:
                        var value2x = pack1["LocketList"] as List<object>;

                        int number = NumberOfLocket.options.FindIndex(x => x.text == value2x.Count.ToString());
                        NumberOfLocket.value = number >= 0 ? number : 0;
                        for (int i = 0; i < value2x.Count; i++)
                        {
                            Dictionary<string, object> locketPack = value2x[i] as Dictionary<string, object>;
                            int locketvalue = EditRange[i].Type.options.FindIndex(x => x.text == locketPack["Type"].ToString());
                            EditRange[i].Type.value = locketvalue >= 0 ? locketvalue : 0;
                            EditRange[i].Col.text = locketPack["Col"].ToString();
                            EditRange[i].Row.text = locketPack["Row"].ToString();
                            EditRange[i].HP.text = locketPack["HP"].ToString();
                        }
                        break;
                    #endregion
                    #region Baking
                    case 3:
                        IsHaveCommon.isOn = false;
                        IsHaveCupCake.isOn = false;
                        IsHaveCream.isOn = false;
                        if (pack1.ContainsKey("jellies"))
                        {
                            // Same order as in LoadCurrent: jelly mode first, then the map's own
                            // jelly grid.
                            OpenJellymode();
                            var value3 = pack1["jellies"] as List<object>;
                            var tiles3 = value3.ToArray();
                            JellyValue = new int[tiles3.Length][];
                            for (int i = 0; i < tiles3.Length; i++)
                            {
                                List<object> items = tiles3[i] as List<object>;
                                JellyValue[i] = new int[items.Count];
                                for (int j = 0; j < items.Count; j++)
                                {
                                    JellyValue[i][j] = Convert.ToInt16(items[j]);
                                }
                            }
                            // Setting the count builds the JellyEdit rows that the loop below
                            // fills.
                            var value4 = pack1["ChocolateCat"] as List<object>;
                            int indexjelly = UINumberJellyMode.options.FindIndex(x => x.text == value4.Count.ToString());
                            UINumberJellyMode.value = indexjelly >= 0 ? indexjelly : 0;
                            for (int i = 0; i < value4.Count; i++)
                            {
                                Dictionary<string, object> locketPack = value4[i] as Dictionary<string, object>;
                                int jellyvalue = JellyEditMode[i].Type.options.FindIndex(x => x.text == locketPack["Type"].ToString());
                                JellyEditMode[i].Type.value = jellyvalue >= 0 ? jellyvalue : 0;
                                JellyEditMode[i].Col.text = locketPack["Col"].ToString();
                                JellyEditMode[i].Row.text = locketPack["Row"].ToString();
                                jellyvalue = JellyEditMode[i].Direction.options.FindIndex(x => x.text == locketPack["Direction"].ToString());
                                JellyEditMode[i].Direction.value = jellyvalue >= 0 ? jellyvalue : 0;
                            }
                        }
                        if (pack1.ContainsKey("Normal"))
                        {
                            IsHaveCommon.isOn = true;
                            var spawnNorma = pack1["Normal"] as Dictionary<string, object>;
                            var value32 = spawnNorma["CollectNum"] as List<object>;
                            var array3 = value32.ToArray();
                            string collectList = "[";
                            for (int i = 0; i < array3.Length; i++)
                            {
                                collectList += array3[i];
                                if (i < array3.Length - 1)
                                {
                                    collectList += ",";
                                }
                                else collectList += "]";
                            }
                            NumberCollectNumCommon.text = collectList;
                        }
                        if (pack1.ContainsKey("Cupcake"))
                        {
                            IsHaveCupCake.isOn = true;
                            var value33 = pack1["Cupcake"] as Dictionary<string, object>;
                            NumberCollectNumCupCake.text = value33["CollectNum"].ToString();
                        }
                        if (pack1.ContainsKey("Cream"))
                        {
                            IsHaveCream.isOn = true;
                            var value33 = pack1["Cream"] as Dictionary<string, object>;
                            SpawnNumCream.text = value33["SpawnNum"].ToString();
                            SpawnRateCream.text = value33["SpawnRate"].ToString();

                        }
                        int numberreward = Reward.options.FindIndex(x => x.text == (pack1["Reward"].ToString()));
                        Reward.value = numberreward >= 0 ? numberreward : 0;

                        break;
                    default:
                        break;
                }
                #endregion
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    #region Loaded Map From File
    /// <summary>
    /// Reads the map config from map.json under GameUtils.SavePath when that file exists, otherwise
    /// from the datasA/map text asset in Resources. The text is deserialized directly, and all five
    /// sections (gift, feed, locket, baking and tutorial) are looked up by key, so a missing one
    /// throws.
    /// </summary>
    void loadMapConfig()
    {
        Dictionary<string, object> jsonPack = new Dictionary<string, object>();
        if (File.Exists(GameUtils.SavePath + "/map.json"))
        {
            //Load Lưu
            string encrypted = ReadFromJsonFile(GameUtils.SavePath + "/map.json");
            jsonPack = Json.Deserialize(encrypted) as Dictionary<string, object>;
        }
        else
        {
            var data = Resources.Load("datasA/map") as TextAsset;
            jsonPack = Json.Deserialize(data.text) as Dictionary<string, object>;
        }

        giftPack = jsonPack["gift"] as List<object>;
        feedPack = jsonPack["feed"] as List<object>;
        locketPack = jsonPack["locket"] as List<object>;
        bakingPack = jsonPack["baking"] as List<object>;
        tutorialPack = jsonPack["tutorial"];
    }
    /// <summary>
    /// mode comes from the field, which Merge sets to the stored "[ModeGame]" of the saved pack.
    /// For an ID that already exists, the file is written only inside the confirm
    /// callback. That callback replaces the old entry, and declining leaves the lists and the file
    /// untouched. A new ID is appended and the whole config rewritten. Any exception shows the
    /// failure alert instead.
    /// </summary>
    void SaveMapConfig()
    {
        try
        {
            // The pack is parsed into a dictionary so it can sit in the list and be serialized
            // along with the other entries.
            object ojbectcreate = MiniJSON.Json.Deserialize(pack);

            // Each mode case does the same against its own list: an ID match asks for confirmation
            // and returns, leaving the write to the callback, and no match appends the map.
            switch (mode)
            {
                case 0:
                    if (feedPack.Contains(ojbectcreate))
                    {
                        AppManager.ShowAlert("Thông Báo", "Map này đã lưu!");
                        return;
                    }
                    var feedData = feedPack;
                    for (int i = 0; i < feedData.Count; i++)
                    {
                        // This local pack is the list entry and hides the pack field inside the
                        // loop.
                        var pack = feedData[i] as Dictionary<string, object>;
                        var packc = ojbectcreate as Dictionary<string, object>;
                        if (pack["ID"].ToString() == packc["ID"].ToString())
                        {
                            // The callback captures the matched entry, swaps it for the new map at
                            // the end of the list and rewrites all five sections.
                            AppManager.ShowAlert("Thông Báo", "Map ID này đã tồn tại! Bạn có muốn lưu đè vào Map cũ!", () =>
                            {
                                feedPack.Remove(pack);
                                feedPack.Add(ojbectcreate);
                                Dictionary<string, object> objectpack = new Dictionary<string, object>();
                                objectpack.Add("tutorial", tutorialPack);
                                objectpack.Add("gift", giftPack);
                                objectpack.Add("feed", feedPack);
                                objectpack.Add("locket", locketPack);
                                objectpack.Add("baking", bakingPack);
                                WriteToJsonFile(GameUtils.SavePath + "/map.json", objectpack);
                                AppManager.ShowAlert("Thông Báo", "Merge Completed");
                            });
                            return;
                        }
                    }
                    feedPack.Add(ojbectcreate);
                    break;
                case 1:
                    if (giftPack.Contains(ojbectcreate))
                    {
                        AppManager.ShowAlert("Thông Báo", "Map này đã lưu!");
                        return;
                    }
                    var giftData = giftPack;
                    for (int i = 0; i < giftData.Count; i++)
                    {
                        var pack = giftData[i] as Dictionary<string, object>;
                        var packc = ojbectcreate as Dictionary<string, object>;
                        if (pack["ID"].ToString() == packc["ID"].ToString())
                        {
                            AppManager.ShowAlert("Thông Báo", "Map ID này đã tồn tại! Bạn có muốn lưu đè vào Map cũ!", () =>
                            {
                                giftPack.Remove(pack);
                                giftPack.Add(ojbectcreate);
                                Dictionary<string, object> objectpack = new Dictionary<string, object>();
                                objectpack.Add("tutorial", tutorialPack);
                                objectpack.Add("gift", giftPack);
                                objectpack.Add("feed", feedPack);
                                objectpack.Add("locket", locketPack);
                                objectpack.Add("baking", bakingPack);
                                WriteToJsonFile(GameUtils.SavePath + "/map.json", objectpack);
                                AppManager.ShowAlert("Thông Báo", "Merge Completed");
                            });
                            return;
                        }
                    }
                    giftPack.Add(ojbectcreate);
                    break;
                case 2:
                    if (locketPack.Contains(ojbectcreate))
                    {
                        AppManager.ShowAlert("Thông Báo", "Map này đã lưu!");
                        return;
                    }
                    var locketData = locketPack;
                    for (int i = 0; i < locketData.Count; i++)
                    {
                        var pack = locketData[i] as Dictionary<string, object>;
                        var packc = ojbectcreate as Dictionary<string, object>;
                        if (pack["ID"].ToString() == packc["ID"].ToString())
                        {
                            AppManager.ShowAlert("Thông Báo", "Map ID này đã tồn tại! Bạn có muốn lưu đè vào Map cũ!", () =>
                            {
                                locketPack.Remove(pack);
                                locketPack.Add(ojbectcreate);
                                Dictionary<string, object> objectpack = new Dictionary<string, object>();
                                objectpack.Add("tutorial", tutorialPack);
                                objectpack.Add("gift", giftPack);
                                objectpack.Add("feed", feedPack);
                                objectpack.Add("locket", locketPack);
                                objectpack.Add("baking", bakingPack);
                                WriteToJsonFile(GameUtils.SavePath + "/map.json", objectpack);
                                AppManager.ShowAlert("Thông Báo", "Merge Completed");
                            });
                            return;
                        }
                    }
                    locketPack.Add(ojbectcreate);
                    break;
                case 3:
                    if (bakingPack.Contains(ojbectcreate))
                    {
                        AppManager.ShowAlert("Thông Báo", "Map này đã lưu!");
                        return;
                    }
                    var bakingData = bakingPack;
                    for (int i = 0; i < bakingData.Count; i++)
                    {
                        var pack = bakingData[i] as Dictionary<string, object>;
                        var packc = ojbectcreate as Dictionary<string, object>;
                        if (pack["ID"].ToString() == packc["ID"].ToString())
                        {
                            AppManager.ShowAlert("Thông Báo", "Map ID này đã tồn tại! Bạn có muốn lưu đè vào Map cũ!", () =>
                            {
                                bakingPack.Remove(pack);
                                bakingPack.Add(ojbectcreate);
                                Dictionary<string, object> objectpack = new Dictionary<string, object>();
                                objectpack.Add("tutorial", tutorialPack);
                                objectpack.Add("gift", giftPack);
                                objectpack.Add("feed", feedPack);
                                objectpack.Add("locket", locketPack);
                                objectpack.Add("baking", bakingPack);
                                WriteToJsonFile(GameUtils.SavePath + "/map.json", objectpack);
                                AppManager.ShowAlert("Thông Báo", "Merge Completed");
                            });
                            return;
                        }
                    }
                    bakingPack.Add(ojbectcreate);
                    break;
                default:
                    break;
            }



            // Reached for an appended map or for a mode outside 0 to 3; the whole config is
            // written back, not just the changed list.
            Dictionary<string, object> objectpackSave = new Dictionary<string, object>();
            objectpackSave.Add("tutorial", tutorialPack);
            objectpackSave.Add("gift", giftPack);
            objectpackSave.Add("feed", feedPack);
            objectpackSave.Add("locket", locketPack);
            objectpackSave.Add("baking", bakingPack);
            WriteToJsonFile(GameUtils.SavePath + "/map.json", objectpackSave);
            AppManager.ShowAlert("Thông Báo", "Merge Completed");

        }
        catch (Exception exx)
        {
            AppManager.ShowAlert("Thông Báo", "Merge Failed");
        }
    }

    /// <summary>
    /// Serializes with MiniJSON and replaces the file's entire content.
    /// </summary>
    public void WriteToJsonFile(string filePath, object objectToWrite)
    {
        var value = MiniJSON.Json.Serialize(objectToWrite);
        File.WriteAllText(filePath, value);
    }

    /// <summary>
    /// Returns the file's full text; the using block closes the reader even when reading throws.
    /// </summary>
    public string ReadFromJsonFile(string filePath)
    {
        string value = string.Empty;
        using (var reader = new StreamReader(filePath))
        {
           value = reader.ReadToEnd();
        }
        return value;
    }
    #endregion

    /// <summary>
    /// Builds the pack from the form and stores it with its mode in PlayerPrefs under
    /// "[ModeGameSave]" and "[ModeGame]", the keys Load and Merge read.
    /// </summary>
    public void Save()
    {
        AddPack();
        PlayerPrefs.SetInt("[ModeGame]", mode);
        PlayerPrefs.SetString("[ModeGameSave]", pack);
    }

    /// <summary>
    /// Merges the last saved pack from PlayerPrefs, in its saved mode, not the current form, once
    /// the user confirms.
    /// </summary>
    public void Merge()
    {
        // Editing stops at once, while the pack and mode fields are replaced only inside the
        // confirm callback.
        actionEditor = stateAction.None;
        AppManager.ShowAlert("Thông báo", "Hãy chắc chắn rằng bạn đã bấm Save trước khi merge? Bấm OK Khi bạn Saved!", () =>
        {
            pack = PlayerPrefs.GetString("[ModeGameSave]");
            mode = PlayerPrefs.GetInt("[ModeGame]");
            SaveMapConfig();
        });
    }

    /// <summary>
    /// Parses the pack again and passes the mode and map to GameModel.Instance.setUpMode; with
    /// isUpdatePlayMap true, the map's ID also goes to InsertMapPlay. Background music is paused
    /// and the State_Game scene is loaded last.
    /// </summary>
    private void StartMode(int mode, string packstr, bool isUpdatePlayMap = true)
    {

        Dictionary<string, object> ojbect = Json.Deserialize(packstr) as Dictionary<string, object>;
        GameModel.Instance.setUpMode(mode, ojbect);
        if (isUpdatePlayMap)
        {
            GameModel.Instance.InsertMapPlay(ojbect["ID"].ToString());
        }
        Singleton<SoundController>.Instance.pauseBackgroundMusic();
        Singleton<NewLoadingScreenBehaviour>.Instance.LoadScene("State_Game", 0);
    }
}
