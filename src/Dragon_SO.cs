/*
 * Stats for one dragon rank: fish per feeding, patience, cooldown and growth threshold.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Drago_StatsBase_SO")]
public class Dragon_SO : IdSO
{
    public int foodQuantity;
    public float patience;
    public float coolDown;
    public int upgradeThreshold;
}
