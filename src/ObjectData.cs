/*
 * Two serializable structs pairing a data name with either loaded Spine skeleton data or a
 * dictionary.
 */
using System.Collections.Generic;

[System.Serializable]
public struct ObjectData
{
    public string nameDataJson;
    public Spine.SkeletonData dataCalled;
}

[System.Serializable]
public struct ObjectDataCreated
{
    public string nameDataJson;
    public Dictionary<string, object> data;
}
