using System;

/// <summary>
/// One kind of unit a nation can produce, filled from data (NationAttibute.battleUnitAttrubutes).
/// </summary>
[Serializable]
public class BattleUnitAttribute
{
    /// <summary>
    /// Order fixed by the seven attack slots of BattleUnitInfoCardController (values 0 to 6).
    /// </summary>
    public enum Type
    {
        Infantry,
        ArmoredVehicle,
        Tank,
        AntiAircraftArtillery,
        Artillery,
        BattleRobot,
        Aircraft
    }

    public int identifier;
    public string unitName;
    public int price;
    public int mobility;
    public int maxUnitAmount;
    public bool captureBuilding;
    public BattleUnitResourceManager.UnitGraphicIdentifier graphicIdentifier;
    public Type type;
    /// <summary>
    /// Farthest attack in tiles (steps over linked tiles); targets 1 to attackRange steps away.
    /// </summary>
    public int attackRange;
    public int defense;

    public BattleUnitAttributeAttack attack = new BattleUnitAttributeAttack();
    public BattleUnitAttributeBuildPlant buildPlant = new BattleUnitAttributeBuildPlant();
    public BattleUnitAttributeAdditionalDefense additionalDefense = new BattleUnitAttributeAdditionalDefense();
    public BattleUnitAttributeConsumeMobility consumeMobility = new BattleUnitAttributeConsumeMobility();

    /// <summary>
    /// Units the defender loses:
    /// damage = (attack[defender.type] - defender.defense - defender.additionalDefense[terrain of defenderTile])
    ///          * attackerAmount / attacker.maxUnitAmount   (integer division, rounded down),
    /// then clamped to 0..defenderAmount. 0 when attackerAmount or defenderAmount is 0 or less.
    /// </summary>
    public int GetDamage(BattleUnitAttribute attacker, int attackerAmount, BattleUnitAttribute defender, int defenderAmount, TileController defenderTile)
    {
        if (attackerAmount <= 0 || defenderAmount <= 0 || attacker.maxUnitAmount <= 0)
        {
            return 0;
        }

        int defenseTotal = defender.defense;
        if (defenderTile != null)
        {
            defenseTotal += defender.additionalDefense.GetValue(BattleFieldTile.BattleFieldTileType(defenderTile));
        }

        int strength = attacker.attack.GetValue(defender.type) - defenseTotal;
        if (strength <= 0)
        {
            return 0;
        }

        int damage = strength * attackerAmount / attacker.maxUnitAmount;

        // The defender cannot lose more units than it has.
        if (damage > defenderAmount)
        {
            damage = defenderAmount;
        }

        return damage;
    }
}
