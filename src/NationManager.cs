/*
 * Owns the list of nations in a match and the table of nation attributes. A new game builds one
 * NationController per headquarters tile on the map. A loaded game rebuilds them from the save, so
 * PrepareNationControllers returns early in that case. Each controller is its own GameObject,
 * named by index and attached under this manager. Lookups find a nation by color, id or tile. The
 * human and AI queries support the win check.
 */
using UnityEngine;
using System.Collections.Generic;

public class NationManager : XMonoObject, IXMemoryStream
{
    public static NationManager Current;

    public NationAttibute[] nationAttributes;

    public List<NationController> nationControllerList;

    int Version = 1;
    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        // Writes the nation count, then each nation through NationController.WriteTo, matching
        // ReadFrom's count-then-loop.
        memoryStream.Write<NationController>(nationControllerList);
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        // Clears the list before rebuilding it from the stream.
        Reset();

        int nationIndex = 0;
        int nationCount = memoryStream.ReadInt();
        for (; nationCount > 0; --nationCount)
        {
            NationController newController = XGameObjectHelper.NewObjectWithComponentTypeOf<NationController>();
            newController.name = "Nation " + nationIndex.ToString();

            newController.ReadFrom(memoryStream);
            // Resolved after ReadFrom has filled nationAttributeIdentifier. The result is null if
            // no attribute has that id.
            newController.nationAttribute = GetNationAttribute(newController.nationAttributeIdentifier);

            nationControllerList.Add(newController);
            newController.AttachTo(this);
            ++nationIndex;
        }
    }


	protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }


    /// <summary>
    /// Resets the nation list.
    /// </summary>
    public void Reset()
    {
        nationControllerList = new List<NationController>();
    }


    /// <summary>
    /// Adds the nations from the map's headquarters tiles.
    /// </summary>
    public void PrepareNationControllers()
    {
        // When loading a save, the nations come from ReadFrom instead.
        if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.LoadGame)
        {
            return;
        }

        Reset();

        List<TileController> headQuarters = MapController.Current.HeadQuartersList(false);

        int nationIndex = 0;

        foreach (TileController tile in headQuarters)
        {
            NationController newController = XGameObjectHelper.NewObjectWithComponentTypeOf<NationController>();
            newController.name = "Nation " + nationIndex.ToString();

            // Ids follow the order of headquarters: 0, 1, 2 and so on.
            newController.nationIdentifier = nationIndex;
            newController.colorIdentifier = tile.GetNationColorIndex();
            // The nation whose headquarters color equals the chosen human color is human; every
            // other nation is AI.
            if (newController.colorIdentifier == XSingletonMonoObject<MapSettingManager>.Instance.humanPlayerColorIndex)
            {
                newController.player = NationController.Player.Human;
            }
            else
            {
                newController.player = NationController.Player.AI;
            }

            // In Develop mode, a random attribute is chosen. Otherwise it is looked up by color in
            // the map settings dictionary, and the indexer throws KeyNotFoundException if that
            // color is missing.
            if (XSingletonMonoObject<MapSettingManager>.Instance.playSource == MapSettingManager.PlaySource.Develop)
            {
                newController.nationAttribute = nationAttributes.GetRandomItem();
            }
            else
            {
                newController.nationAttribute = GetNationAttribute(XSingletonMonoObject<MapSettingManager>.Instance.nationIdentifierDictionary[newController.colorIdentifier]);
            }
            
            nationControllerList.Add(newController);
            // Prepare replaces the building lists, so it must run before this nation's colored map
            // buildings are added.
            newController.Prepare(tile);
            newController.AddBuilding(MapController.Current.BuildingList(tile.GetNationColorIndex()));

            newController.AttachTo(this);
            ++nationIndex;
        }
    }

    /// <summary>
    /// Gets the nation controller with color.
    /// </summary>
    /// <returns>The nation controller with color.</returns>
    /// <param name="colorIdentifier">Color identifier.</param>
    public NationController GetNationControllerWithColor(int colorIdentifier)
    {
        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.colorIdentifier == colorIdentifier)
            {
                return nationController;
            }
        }

        return null;
    }

    /// <summary>
    /// Gets the nation controller.
    /// </summary>
    /// <returns>The nation controller.</returns>
    /// <param name="tileController">Tile controller.</param>
    public NationController GetNationController(TileController tileController)
    {
        return GetNationController(tileController.nationIdentifier);
    }

    /// <summary>
    /// Searches linearly by attribute id and returns null when none match.
    /// </summary>
    public NationAttibute GetNationAttribute(int nationAttributeIdentifier)
    {
        foreach (NationAttibute nationAttribute in nationAttributes)
        {
            if (nationAttribute.nationIdentifier == nationAttributeIdentifier)
            {
                return nationAttribute;
            }
        }

        return null;
    }


    public NationController GetNationController(int nationIdentifier)
    {
        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.nationIdentifier == nationIdentifier)
            {
                return nationController;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first human nation, or null if there is none.
    /// </summary>
    public NationController HumanNation()
    {
        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.player == NationController.Player.Human)
            {
                return nationController;
            }
        }

        return null;
    }

    /// <summary>
    /// True once no AI nation owns any building, and also true when there are no AI nations at all.
    /// </summary>
    public bool HumanWin()
    {
        List<NationController> aiList = AINations();

        foreach (NationController AI in aiList)
        {
            if (AI.buildingList.Count > 0)
            {
                return false;
            }
        }

        return true;
    }

    public List<NationController> AINations()
    {
        List<NationController> resultList = new List<NationController>();

        foreach (NationController nationController in nationControllerList)
        {
            if (nationController.player == NationController.Player.AI)
            {
                resultList.Add(nationController);
            }
        }

        return resultList;
    }
}
