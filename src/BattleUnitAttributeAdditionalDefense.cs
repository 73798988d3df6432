using System;

/// <summary>
/// Defense a unit gains (or loses, when negative) on each BattleFieldTile.Type.
/// </summary>
[Serializable]
public class BattleUnitAttributeAdditionalDefense
{
    public int[] valueArray = new int[(int)BattleFieldTile.Type.Max];

    /// <summary>
    /// Type.Max, or a type beyond the end of valueArray, gives no bonus (0).
    /// </summary>
    public int GetValue(BattleFieldTile.Type type)
    {
        int index = (int)type;
        if (valueArray == null || index < 0 || index >= valueArray.Length || type == BattleFieldTile.Type.Max)
        {
            return 0;
        }

        return valueArray[index];
    }
}
