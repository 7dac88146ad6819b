/*
 * Stats for one structure rank: what and how much it produces, its cooldown, and the cost of the
 * next upgrade.
 */
using UnityEngine;
using utilities;

[CreateAssetMenu(menuName = "Struttura_StatsBase_SO")]
public class Structure_SO : IdSO
{
    public int resourcesProducedQuantity;
    public ResourceType resourcesProducedType;
    public float coolDown;
    public int upgradeCostQuantity;
    public ResourceType upgradeCostType;
}
