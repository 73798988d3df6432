/*
 * Holds the data and list-row widgets of a map selection screen. MapFileGroupManager collects
 * MapFileInfo entries into MapFileGroup buckets keyed by player count. Groups stay in the order
 * their first map arrived, and maps within a group in the order they were added. MapNameSlot and
 * NationNameSlot are row components: OnAwake finds named children and hides the highlight, SetData
 * fills the row, and a click hands the slot to SceneSelectMapManager.Current, which toggles
 * highlights through Selected and Unselected. OnAwake has to run before SetData, because SetData
 * writes into the components it looks up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.Assertions;

/// <summary>
/// One map entry for the selection list, with its size in tiles.
/// </summary>
public class MapFileInfo
{
    public string fileName;
    public string mapName;
    public XVector2Int mapSize;
}
/// <summary>
/// All maps that share the same player count.
/// </summary>
public class MapFileGroup
{
    public int playerCount;
    public List<MapFileInfo> mapFileInfoList;
    public MapFileGroup(int playerCount)
    {
        this.playerCount = playerCount;
        mapFileInfoList = new List<MapFileInfo>();
    }
    public void Add(string mapFileName, string mapName, XVector2Int mapSize)
    {
        MapFileInfo mapFileInfo = new MapFileInfo();
        mapFileInfo.fileName = mapFileName;
        mapFileInfo.mapName = mapName;
        mapFileInfo.mapSize = mapSize;
        mapFileInfoList.Add(mapFileInfo);
    }
}
/// <summary>
/// Groups maps by player count; each count has at most one group, created the first time a map with
/// that count is added.
/// </summary>
public class MapFileGroupManager
{
    public List<MapFileGroup> fileGroupList;
    public MapFileGroupManager()
    {
        fileGroupList = new List<MapFileGroup>();
    }
    /// <summary>
    /// There is no duplicate check: adding the same file twice lists it twice in its group.
    /// </summary>
    public void Add(int playerCount, string mapFileName, string mapName, XVector2Int mapSize)
    {
        MapFileGroup mapFileGroup = GetMapFileGroup(playerCount);
        if(mapFileGroup == null)
        {
            mapFileGroup = new MapFileGroup(playerCount);
            fileGroupList.Add(mapFileGroup);
        }
        mapFileGroup.Add(mapFileName, mapName, mapSize);
    }
    /// <summary>
    /// Linear search over the groups; returns null when no map with that player count has been
    /// added yet.
    /// </summary>
    public MapFileGroup GetMapFileGroup(int playerCount)
    {
        foreach(MapFileGroup mapFileGroup in fileGroupList)
        {
            if(mapFileGroup.playerCount == playerCount)
            {
                return mapFileGroup;
            }
        }
        return null;
    }
}
public class MapNameSlot : XMonoObject
{
    Image selectedBackground;
    public MapFileInfo mapFileInfo;
    Text mapNameText;
    protected override void OnAwake()
    {
        base.OnAwake();
        // The prefab needs children named exactly "BackgroundSelected" and "Text"; if one is
        // absent, FindChild returns null and GetComponent throws here.
        selectedBackground = this.gameObject.transform.FindChild("BackgroundSelected").GetComponent<Image>();
        selectedBackground.enabled = false;
        mapNameText = this.gameObject.transform.FindChild("Text").GetComponent<Text>();
    }
    public void SetData(MapFileInfo mapFileInfo)
    {
        this.mapFileInfo = mapFileInfo;
        // Shown as "(WxH) name", for example "(20x15) Island".
        mapNameText.text = "(" + mapFileInfo.mapSize.x.ToString() + "x" + mapFileInfo.mapSize.y.ToString() + ") " + mapFileInfo.mapName;
    }
    public void OnClicked()
    {
        // Passes the slot itself, so the manager can read mapFileInfo and later call Selected or
        // Unselected on it.
        SceneSelectMapManager.Current.OnMapNameSlotSelected(this);
    }
    public void Selected()
    {
        selectedBackground.enabled = true;
    }
    public void Unselected()
    {
        selectedBackground.enabled = false;
    }
}
public class NationNameSlot : XMonoObject
{
    Image selectedBackground;
    Image flag;
    Text nationNameText;
    protected override void OnAwake()
    {
        base.OnAwake();
        // Besides "BackgroundSelected" and "Text", this row also needs a child named "Flag".
        selectedBackground = this.gameObject.transform.FindChild("BackgroundSelected").GetComponent<Image>();
        selectedBackground.enabled = false;
        flag = this.gameObject.transform.FindChild("Flag").GetComponent<Image>();
        nationNameText = this.gameObject.transform.FindChild("Text").GetComponent<Text>();
    }
    public void SetData(NationAttibute nationAttribute)
    {
        this.nationAttribute = nationAttribute;
        flag.sprite = nationAttribute.flag;
        nationNameText.text = nationAttribute.nationName;
    }
    public void OnClicked()
    {
        SceneSelectMapManager.Current.OnNationNameSlotSelected(this);
    }
    public void Selected()
    {
        selectedBackground.enabled = true;
    }
    public void Unselected()
    {
        selectedBackground.enabled = false;
    }
    /// <summary>
    /// Set only through SetData, so it stays null until the slot has been filled.
    /// </summary>
    public NationAttibute nationAttribute { get; private set; }
}
