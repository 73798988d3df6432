using System;

/// <summary>
/// Mobility a unit spends to step onto each BattleFieldTile.Type; a negative value means the unit
/// cannot enter that terrain.
/// </summary>
[Serializable]
public class BattleUnitAttributeConsumeMobility
{
    private const int Impassable = -1;

    public int[] valueArray = new int[(int)BattleFieldTile.Type.Max];

    /// <summary>
    /// Type.Max (an unknown tile), or a type beyond the end of valueArray, is impassable.
    /// </summary>
    public int GetValue(BattleFieldTile.Type type)
    {
        int index = (int)type;
        if (valueArray == null || index < 0 || index >= valueArray.Length || type == BattleFieldTile.Type.Max)
        {
            return Impassable;
        }

        return valueArray[index];
    }
}
