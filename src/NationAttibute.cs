/*
 * Holds one nation's identifier, name, flag and unit attributes, and answers lookups over that
 * array: a single attribute by identifier, or the attributes whose build plant can produce on a
 * given tile type.
 */
using UnityEngine;
using System.Collections.Generic;

public class NationAttibute : XMonoObject {

    public  int                     nationIdentifier;
    public  string                  nationName;
    public  Sprite                  flag;
    public  BattleUnitAttribute[]   battleUnitAttrubutes;
    
    /// <summary>
    /// Linear search that returns the first match, or null when none matches.
    /// </summary>
    public BattleUnitAttribute GetBattleUnitAttribute( int battleUnitAttributeIdentifier )
    {
        foreach(BattleUnitAttribute battleUnitAttribute in battleUnitAttrubutes )
        {
            if (battleUnitAttribute.identifier == battleUnitAttributeIdentifier)
            {
                return battleUnitAttribute;
            }
        }
        return null;
    }

    public List<BattleUnitAttribute> GetBattleUnitAttributeProducePossible( TileController tileController )
    {
        return GetBattleUnitAttributeProducePossible(tileController.tileType);
    }

    /// <summary>
    /// Builds a new list on each call; it is empty if no attribute can be produced on that tile
    /// type.
    /// </summary>
    public List<BattleUnitAttribute> GetBattleUnitAttributeProducePossible(TileResourceManager.TileType tileType)
    {
        List<BattleUnitAttribute> returnList = new List<BattleUnitAttribute>();

        foreach (BattleUnitAttribute battleUnitAttribute in battleUnitAttrubutes)
        {
            if ( battleUnitAttribute.buildPlant.ProducePossible(tileType) )
            {
                returnList.Add(battleUnitAttribute);
            }
        }

        return returnList;

    }
}
