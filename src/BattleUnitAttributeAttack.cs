using System;

/// <summary>
/// Attack strength of a unit against each BattleUnitAttribute.Type.
/// </summary>
[Serializable]
public class BattleUnitAttributeAttack
{
    public int[] valueArray = new int[Enum.GetValues(typeof(BattleUnitAttribute.Type)).Length];

    /// <summary>
    /// A type beyond the end of valueArray has no attack (0).
    /// </summary>
    public int GetValue(BattleUnitAttribute.Type type)
    {
        int index = (int)type;
        if (valueArray == null || index < 0 || index >= valueArray.Length)
        {
            return 0;
        }

        return valueArray[index];
    }
}
