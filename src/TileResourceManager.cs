using UnityEngine;

/// <summary>
/// Holds the tile sprites of the scene and the rules on tile types. tileSpriteArray is indexed by
/// the TileType value, so it needs one sprite per value, in value order.
/// </summary>
public class TileResourceManager : XMonoObject
{
    public static TileResourceManager Current;

    /// <summary>
    /// The int values are stored in .map files and saves and index tileSpriteArray, so each value
    /// is fixed here and must never change. The four editor names at the end are aliases.
    /// </summary>
    public enum TileType
    {
        //  Terrain.
        TileGrass = 0,
        TilePlain = 1,
        TileDesert = 2,
        TileWasteland = 3,
        TileSwamp = 4,
        TileForest = 5,
        TileHill = 6,
        TileMountain = 7,

        //  Buildings. Each kind is followed by its four colours, Color00 to Color03.
        TileBuildingHeadQuarters = 8,
        TileBuildingHeadQuartersColor00 = 9,
        TileBuildingHeadQuartersColor01 = 10,
        TileBuildingHeadQuartersColor02 = 11,
        TileBuildingHeadQuartersColor03 = 12,
        TileBuildingCity = 13,
        TileBuildingCityColor00 = 14,
        TileBuildingCityColor01 = 15,
        TileBuildingCityColor02 = 16,
        TileBuildingCityColor03 = 17,
        TileBuildingFactory = 18,
        TileBuildingFactoryColor00 = 19,
        TileBuildingFactoryColor01 = 20,
        TileBuildingFactoryColor02 = 21,
        TileBuildingFactoryColor03 = 22,
        TileBuildingAirport = 23,
        TileBuildingAirportColor00 = 24,
        TileBuildingAirportColor01 = 25,
        TileBuildingAirportColor02 = 26,
        TileBuildingAirportColor03 = 27,

        //  Road sprites drawn over a tile (the spelling "Raod" is the one TileController uses).
        Raod01Transparent = 28,
        Road01LeftRightTransparent = 29,
        Road01RightUpTransparent = 30,
        Road01UpLeftTransparent = 31,
        Raod02NarrowTransparent = 32,
        Raod02WideTransparent = 33,

        //  Land boundary sprites at the map edge.
        WaterWithLandBoundarySide = 34,
        WaterWithLandBoundaryFront = 35,

        //  Water. MapController.FinalizeMapGeneration uses 37 to 39 as the shore sprites.
        TileWater = 36,
        TileWaterWithLandEachside = 37,
        TileWaterWithLandLeftTop = 38,
        TileWaterWithLandRightTop = 39,
        TileWaterRock0 = 40,
        TileWaterRock1 = 41,
        TileWaterRock2 = 42,
        TileWaterRock3 = 43,

        //  Names used by the editing path of TileController, aliases of the water types above.
        Water = TileWater,
        LeftRightWaterWithLandRightWater = TileWaterWithLandEachside,
        LeftWaterWithRightWater = TileWaterWithLandLeftTop,
        RightWaterWithLeftWater = TileWaterWithLandRightTop,
    }

    /// <summary>
    /// One row per building kind: column 0 is the neutral building, columns 1 to 4 the colours 0 to
    /// 3.
    /// </summary>
    private static readonly TileType[,] buildingTable = new TileType[,]
    {
        { TileType.TileBuildingHeadQuarters, TileType.TileBuildingHeadQuartersColor00, TileType.TileBuildingHeadQuartersColor01, TileType.TileBuildingHeadQuartersColor02, TileType.TileBuildingHeadQuartersColor03 },
        { TileType.TileBuildingCity, TileType.TileBuildingCityColor00, TileType.TileBuildingCityColor01, TileType.TileBuildingCityColor02, TileType.TileBuildingCityColor03 },
        { TileType.TileBuildingFactory, TileType.TileBuildingFactoryColor00, TileType.TileBuildingFactoryColor01, TileType.TileBuildingFactoryColor02, TileType.TileBuildingFactoryColor03 },
        { TileType.TileBuildingAirport, TileType.TileBuildingAirportColor00, TileType.TileBuildingAirportColor01, TileType.TileBuildingAirportColor02, TileType.TileBuildingAirportColor03 },
    };

    public Sprite[] tileSpriteArray;

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
    }

    /// <summary>
    /// Finds the building kind (row) and colour (-1 for neutral) of a tile type; false when the type
    /// is no building.
    /// </summary>
    private static bool FindBuilding(TileType tileType, out int kindIndex, out int colorIndex)
    {
        for (int row = 0; row < buildingTable.GetLength(0); row++)
        {
            for (int column = 0; column < buildingTable.GetLength(1); column++)
            {
                if (buildingTable[row, column] == tileType)
                {
                    kindIndex = row;
                    colorIndex = column - 1;
                    return true;
                }
            }
        }

        kindIndex = -1;
        colorIndex = -1;
        return false;
    }

    /// <summary>
    /// The building's kind in the given colour; a colour outside 0 to 3 gives the neutral kind, and a
    /// type that is no building is returned as it is.
    /// </summary>
    private static TileType ColoredBuilding(TileType tileType, int colorIndex)
    {
        int kindIndex, currentColorIndex;
        if (!FindBuilding(tileType, out kindIndex, out currentColorIndex))
        {
            return tileType;
        }

        if (colorIndex < 0 || colorIndex > 3)
        {
            return buildingTable[kindIndex, 0];
        }

        return buildingTable[kindIndex, colorIndex + 1];
    }

    public static bool IsBuilding(TileType tileType)
    {
        int kindIndex, colorIndex;
        return FindBuilding(tileType, out kindIndex, out colorIndex);
    }

    public static bool IsBuilding(TileController tileController)
    {
        return IsBuilding(tileController.tileType);
    }

    /// <summary>
    /// A coloured headquarters always counts; the neutral one only when includeNeurtalBuilding is
    /// true.
    /// </summary>
    public static bool IsHeadQuarters(TileType tileType, bool includeNeurtalBuilding)
    {
        switch (tileType)
        {
            case TileType.TileBuildingHeadQuartersColor00:
            case TileType.TileBuildingHeadQuartersColor01:
            case TileType.TileBuildingHeadQuartersColor02:
            case TileType.TileBuildingHeadQuartersColor03:
                return true;
            case TileType.TileBuildingHeadQuarters:
                return includeNeurtalBuilding;
        }

        return false;
    }

    public static bool IsHeadQuarters(TileController tileController, bool includeNeurtalBuilding)
    {
        return IsHeadQuarters(tileController.tileType, includeNeurtalBuilding);
    }

    /// <summary>
    /// 0 to 3 from the ColorNN of the tile's building; -1 for a neutral building or a tile with no
    /// building.
    /// </summary>
    public static int GetBuildingColorIndex(TileController tileController)
    {
        int kindIndex, colorIndex;
        FindBuilding(tileController.tileType, out kindIndex, out colorIndex);
        return colorIndex;
    }

    /// <summary>
    /// The uncoloured kind of the tile's building as int (a HeadQuartersColor02 gives
    /// TileBuildingHeadQuarters); -1 for a tile with no building.
    /// </summary>
    public static int GetBuildingTileType(TileController tileController)
    {
        if (!IsBuilding(tileController.tileType))
        {
            return -1;
        }

        return (int)ColoredBuilding(tileController.tileType, -1);
    }

    /// <summary>
    /// The kind of buildingType (coloured or not) in the colour colorIndex; a colour outside 0 to 3
    /// gives the neutral kind.
    /// </summary>
    public static TileType GetBuildingTileType(TileType buildingType, int colorIndex)
    {
        return ColoredBuilding(buildingType, colorIndex);
    }

    /// <summary>
    /// The tile's building kind in the given colour, as TileType value and sprite index. A tile with
    /// no building keeps its own type.
    /// </summary>
    public static int GetBuildingSpriteIndex(TileController tileController, int colorIndex)
    {
        return (int)ColoredBuilding(tileController.tileType, colorIndex);
    }

    /// <summary>
    /// The tile's building kind in the colour of the nation whose nationIdentifier the tile holds,
    /// or the neutral kind when no nation has that identifier.
    /// </summary>
    public static int GetBuildingSpriteIndex(TileController tileController)
    {
        int colorIndex = -1;
        if (NationManager.Current != null)
        {
            NationController nationController = NationManager.Current.GetNationController(tileController);
            if (nationController != null)
            {
                colorIndex = nationController.colorIdentifier;
            }
        }

        return GetBuildingSpriteIndex(tileController, colorIndex);
    }

    /// <summary>
    /// The eight water types, the same set BattleFieldTile counts as Water.
    /// </summary>
    public static bool IsWater(TileType tileType)
    {
        switch (tileType)
        {
            case TileType.TileWater:
            case TileType.TileWaterWithLandEachside:
            case TileType.TileWaterWithLandLeftTop:
            case TileType.TileWaterWithLandRightTop:
            case TileType.TileWaterRock0:
            case TileType.TileWaterRock1:
            case TileType.TileWaterRock2:
            case TileType.TileWaterRock3:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Any of the six road sprites, chosen from the palette, means "road": SetTile then toggles the
    /// road flag instead of changing the tile type.
    /// </summary>
    public static bool IsRoad(TileType tileType)
    {
        switch (tileType)
        {
            case TileType.Raod01Transparent:
            case TileType.Road01LeftRightTransparent:
            case TileType.Road01RightUpTransparent:
            case TileType.Road01UpLeftTransparent:
            case TileType.Raod02NarrowTransparent:
            case TileType.Raod02WideTransparent:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Buildings take road links, matching the road picture's neighbour count of linked buildings
    /// plus linked roads; a road laid on a tile is checked by TileController itself.
    /// </summary>
    public static bool IsRoadConnectable(TileType tileType)
    {
        return IsBuilding(tileType);
    }
}
