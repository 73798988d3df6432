/*
 * Decides whether a unit kind can be produced on a given building tile. ProducePossible maps each
 * of the five variants of a building kind (neutral and the four colours) to one
 * BattleFieldTile.PlantType. GetValue then reads that type's flag from a per-unit array filled
 * from data.
 */
using System;

/// <summary>
/// Which kinds of building (BattleFieldTile.PlantType) can produce the unit.
/// </summary>
[Serializable]
public class BattleUnitAttributeBuildPlant
{
    /// <summary>
    /// One flag per plant type by default; GetValue checks null and length, so a shorter array from
    /// data simply leaves the missing plant types unable to produce.
    /// </summary>
    public bool[] valueArray = new bool[(int)BattleFieldTile.PlantType.Max];

    /// <summary>
    /// PlantType.Max, or a type beyond the end of valueArray, cannot produce.
    /// </summary>
    public bool GetValue(BattleFieldTile.PlantType plantType)
    {
        int index = (int)plantType;
        // The explicit Max check matters only when data supplies an array longer than
        // PlantType.Max; with the default length, index Max already fails the length test.
        // Example: an array of length 2 asked for index 3 returns false instead of throwing.
        if (valueArray == null || index < 0 || index >= valueArray.Length || plantType == BattleFieldTile.PlantType.Max)
        {
            return false;
        }

        return valueArray[index];
    }

    /// <summary>
    /// A neutral or coloured building produces the unit when its plant type does; any other tile
    /// type produces nothing.
    /// </summary>
    public bool ProducePossible(TileResourceManager.TileType tileType)
    {
        // Example: TileBuildingCityColor02 maps to PlantType.City, so a unit whose City flag is
        // true is produced in a city of any colour, owned or neutral alike.
        switch (tileType)
        {
            case TileResourceManager.TileType.TileBuildingHeadQuarters:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor00:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor01:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor02:
            case TileResourceManager.TileType.TileBuildingHeadQuartersColor03:
                return GetValue(BattleFieldTile.PlantType.HeadQuarters);
            case TileResourceManager.TileType.TileBuildingCity:
            case TileResourceManager.TileType.TileBuildingCityColor00:
            case TileResourceManager.TileType.TileBuildingCityColor01:
            case TileResourceManager.TileType.TileBuildingCityColor02:
            case TileResourceManager.TileType.TileBuildingCityColor03:
                return GetValue(BattleFieldTile.PlantType.City);
            case TileResourceManager.TileType.TileBuildingFactory:
            case TileResourceManager.TileType.TileBuildingFactoryColor00:
            case TileResourceManager.TileType.TileBuildingFactoryColor01:
            case TileResourceManager.TileType.TileBuildingFactoryColor02:
            case TileResourceManager.TileType.TileBuildingFactoryColor03:
                return GetValue(BattleFieldTile.PlantType.Factory);
            case TileResourceManager.TileType.TileBuildingAirport:
            case TileResourceManager.TileType.TileBuildingAirportColor00:
            case TileResourceManager.TileType.TileBuildingAirportColor01:
            case TileResourceManager.TileType.TileBuildingAirportColor02:
            case TileResourceManager.TileType.TileBuildingAirportColor03:
                return GetValue(BattleFieldTile.PlantType.Airport);
        }

        // Terrain, road, water and edge tiles all fall through to here.
        return false;
    }
}
