/*
 * Holds one unit of a PVP deck: its creature type, its position, and optionally its level and
 * three bonuses. The byte arguments are widened into int properties that only the constructors
 * set.
 */
using UnityEngine;

public class PVPUnit
{
    public PVPUnit(CreatureTemplate.CreatureType creatureType, byte unitLevel, byte healthBonus, byte attackBonus, byte luckBonus, byte position)
    {
        CreatureType = creatureType;
        UnitLevel = unitLevel;
        HealthBonus = healthBonus;
        AttackBonus = attackBonus;
        LuckBonus = luckBonus;
        Position = position;
    }

    /// <summary>
    /// This constructor leaves the level and all three bonuses at 0.
    /// </summary>
    public PVPUnit(CreatureTemplate.CreatureType creatureType, byte position)
    {
        CreatureType = creatureType;
        Position = position;
    }
    

    public CreatureTemplate.CreatureType CreatureType { get; private set; }

    public int UnitLevel { get; private set; }
    public int HealthBonus { get; private set; }
    public int AttackBonus { get; private set; }
    public int LuckBonus { get; private set; }
    public int Position { get; private set; }
}
