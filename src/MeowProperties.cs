/*
 * Holds the state of one cat: identity, skin, level, hunger, experience, power and clothing slots.
 * It is marked serializable so it can be stored. All four constructors set the same defaults:
 * level 1, digestion starting now, empty Face, Head, Neck and Wings clothing, and a random
 * loveMaster. They differ in how the skin and the extra fields are supplied. Level-dependent
 * limits are read from GameModel.Instance.consumeRateSystem on every access, so changing level
 * changes MaxStomach, ConsumeRate and ExpToLevelUp together, and the hunger timers build on
 * ConsumeRate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MeowProperties
{
    public MeowProperties(string skin)
    {
        level = 1;
        startDigest = DateTime.Now;
        cloth = new Dictionary<string, string>{ 
            {"Face", string.Empty},
            {"Head", string.Empty},
            {"Neck", string.Empty},
            {"Wings", string.Empty}
            };
        clothFace = string.Empty;
        clothHead = string.Empty;
        clothNeck = string.Empty;
        clothWings = string.Empty;
        // Parsing ignores case, so "munchkin" matches Munchkin; a name that is not a MeowSkin
        // member makes Enum.Parse throw ArgumentException and the object is not built.
        MeowSkin tempSkin = (MeowSkin)System.Enum.Parse(typeof(MeowSkin), skin, true);
        this.skin = tempSkin;
        // The int overload of Random.Range excludes its upper bound, so loveMaster is 3, 4 or 5.
        loveMaster = UnityEngine.Random.Range(3, 6);
    }

    public MeowProperties(MeowSkin skin)
    {
        level = 1;
        startDigest = DateTime.Now;
        cloth = new Dictionary<string, string>{ 
            {"Face", string.Empty},
            {"Head", string.Empty},
            {"Neck", string.Empty},
            {"Wings", string.Empty}
            };
        clothFace = string.Empty;
        clothHead = string.Empty;
        clothNeck = string.Empty;
        clothWings = string.Empty;
        this.skin = skin;
        loveMaster = UnityEngine.Random.Range(3, 6);
        prefabname = skin.ToString();
    }
    public MeowProperties(MeowSkin skin, MeowRate rate, bool isLocked, int gardenIndex )
    {
        level = 1;
        startDigest = DateTime.Now;
        cloth = new Dictionary<string, string>{ 
            {"Face", string.Empty},
            {"Head", string.Empty},
            {"Neck", string.Empty},
            {"Wings", string.Empty}
            };
        clothFace = string.Empty;
        clothHead = string.Empty;
        clothNeck = string.Empty;
        clothWings = string.Empty;
        this.skin = skin;
        loveMaster = UnityEngine.Random.Range(3, 6);
        prefabname = skin.ToString();
        this.rate = rate;
        this.isLocked = isLocked;
        this.gardenIndex = gardenIndex;


        stomach = 10;
        // Needs GameModel.Instance and its sampleCatName array to exist before this constructor
        // runs.
        name = GameUtils.RandomInArray<string>(GameModel.Instance.sampleCatName);
        // Gives an id from -9999 to 9998; nothing here stops two cats from drawing the same id.
        id = UnityEngine.Random.Range(-9999, 9999);
    }

   
    public MeowProperties()
    {
        level = 1;
        startDigest = DateTime.Now;
        cloth = new Dictionary<string, string>{ 
            {"Face", string.Empty},
            {"Head", string.Empty},
            {"Neck", string.Empty},
            {"Wings", string.Empty}
            };
        clothFace = string.Empty;
        clothHead = string.Empty;
        clothNeck = string.Empty;
        clothWings = string.Empty;
        skin = MeowSkin.Munchkin;
        System.Random rnd = new System.Random();
        // Next(3, 6) also excludes 6, giving the same 3 to 5 range as the other constructors.
        loveMaster = rnd.Next(3, 6);
    }
    public string name;
    public string prefabname;
    public int id;
    public int gardenIndex;
    public MeowSkin skin;
    public int level;

    public MeowRate rate;
    public MeoWLocation location;
    public int stomach;
    public int exp;
    public DateTime? startDigest;
    public int power;
    public int loveMaster;
    public bool isLocked;
    public bool IsFirstTime;
    public Dictionary<string, string> cloth;
    public string clothFace;
    public string clothHead;
    public string clothNeck;
    public string clothWings;

    public int MaxStomach
    {
        get
        {
            // Looked up by the current level on each read, so no value is cached when level
            // changes.
            return GameModel.Instance.consumeRateSystem[level]["STOMACH"];
        }
    }

    public int ConsumeRate
    {
        get
        {
            return GameModel.Instance.consumeRateSystem[level]["CONSUME_RATE"];
        }
    }

    public int ExpToLevelUp
    {
        get
        {
            return GameModel.Instance.consumeRateSystem[level]["EXP_TO_LEVEL_UP"];
        }
    }

    public int TimeToDigestOneFood
    {
        get
        {
            // Integer division of 3600 by ConsumeRate: a rate of 12 gives 300, a rate above 3600
            // gives 0, and a rate of 0 throws DivideByZeroException.
            return (60 * 60) / ConsumeRate;
        }
    }

    public long TimeToHungry
    {
        get
        {
            // The product is computed as int and then widened to long; a stomach of 10 with 300
            // per food gives 3000.
            return this.stomach * this.TimeToDigestOneFood;
        }
    }

    public string BellyString
    {
        // A stomach of 7 with a maximum of 10 reads "7/10".
        get { return stomach + "/" + MaxStomach; }
    }
    public string Location
    {
        get
        {
            if (location == MeoWLocation.KITCHEN)
            {
                return "ZEN GARDEN";
            }
            return "ZEN GARDEN";
        }
    }
    public string Rate
    {
        get
        {
            return this.rate.ToString();
        }
    }
    public string Type
    {
        get
        {
            return this.skin.ToString();
        }
    }

    public int CurrentPower
    {
        get
        {
            // Each level adds 10 to the stored power, so power 5 at level 3 gives 35.
            return power + level * 10;
        }
    }
    public bool IsLocked
    {
        get { return isLocked; }
        // Wraps the public isLocked field, so writing through either one changes the same value.
        set { this.isLocked = value; }
    }

}
