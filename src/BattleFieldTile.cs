/*
 * Maps a tile controller's tile kind onto a coarser battlefield terrain category. It also declares
 * a separate list of capturable building kinds. The road flag is checked before the tile type, so
 * a road over any terrain counts as Road. Every colored variant of a building collapses into one
 * Building value. Every water variant, including rocks and shoreline pieces, collapses into Water.
 */
using UnityEngine;

public class BattleFieldTile
{
    /// <summary>
    /// Terrain categories returned by BattleFieldTileType. Max is the value returned for a tile
    /// type the switch does not list.
    /// </summary>
    public enum Type
    {
        Building,
        Road,
        Water,
        Swamp,
        Desert,
        Wasteland,
        Plain,
        Grass,
        Forest,
        Hill,
        Mountain,
        Max
    }

    /// <summary>
    /// Building kinds with no owner color; Max closes the list.
    /// </summary>
    public enum PlantType
    {
        HeadQuarters,
        City,
        Factory,
        Airport,
        Max
    }

    /// <summary>
    /// Checks the road flag first and only then the tile type. For example, a TileForest tile with
    /// road set returns Road, not Forest.
    /// </summary>
    public static Type BattleFieldTileType(TileController tileController)
    {
        if (tileController.road)
        {
            return Type.Road;
        }

        switch (tileController.tileType)
        {
            // The base type and its four Color00 to Color03 variants give the same result, so the
            // owner's color never changes the terrain category.
            case TileResourceManager.TileType.TileBuildingAirport:
            case TileResourceManager.TileType.TileBuildingAirportColor00:
            case TileResourceManager.TileType.TileBuildingAirportColor01:
            case TileResourceManager.TileType.TileBuildingAirportColor02:
            case TileResourceManager.TileType.TileBuildingAirportColor03:
            case TileResourceManager.TileType.TileBuildingCity:
            case TileResourceManager.TileType.TileBuildingCityColor00:
            case TileResourceManager.TileType.TileBuildingCityColor01:
            case TileResourceManager.TileType.TileBuildingCityColor02:
            case TileResourceManager.TileType.TileBuildingCityColor03:
            case TileResourceManager.TileType.TileBuildingFactory:
            case TileResourceManager.TileType.TileBuildingFactoryColor00:
            case TileResourceManager.TileType.TileBuildingFactoryColor01:
            case TileResourceManager.TileType.TileBuildingFactoryColor02:
            case TileResourceManager.TileType.TileBuildingFactoryColor03:
            case TileResourceManager.TileType.TileBuildingHeadQuarters:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor00:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor01:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor02:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor03:
                {
                    return Type.Building;
                }

            case TileResourceManager.TileType.TileDesert:
                {
                    return Type.Desert;
                }

            case TileResourceManager.TileType.TileForest:
                {
                    return Type.Forest;
                }

            case TileResourceManager.TileType.TileGrass:
                {
                    return Type.Grass;
                }

            case TileResourceManager.TileType.TileHill:
                {
                    return Type.Hill;
                }

            case TileResourceManager.TileType.TileMountain:
                {
                    return Type.Mountain;
                }

            case TileResourceManager.TileType.TilePlain:
                {
                    return Type.Plain;
                }

            case TileResourceManager.TileType.TileSwamp:
                {
                    return Type.Swamp;
                }

            case TileResourceManager.TileType.TileWasteland:
                {
                    return Type.Wasteland;
                }

            // Plain water, water with rocks, and water with land at its sides or top corners all
            // count as Water.
            case TileResourceManager.TileType.TileWater:
            case TileResourceManager.TileType.TileWaterRock0:
            case TileResourceManager.TileType.TileWaterRock1:
            case TileResourceManager.TileType.TileWaterRock2:
            case TileResourceManager.TileType.TileWaterRock3:
            case TileResourceManager.TileType.TileWaterWithLandEachside:
            case TileResourceManager.TileType.TileWaterWithLandLeftTop:
            case TileResourceManager.TileType.TileWaterWithLandRightTop:
                {
                    return Type.Water;
                }

        }

        // Reached by any tile type that is not listed above. It logs an error and returns Max,
        // which the caller receives in place of a real terrain.
        Debug.LogError("BattleFieldTileType, out of boundary");

        return Type.Max;
    }
}
