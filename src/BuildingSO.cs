/*
 * Plain data asset holding a gold cost, a description, damage and an attack rate.
 */
using UnityEngine;

public class BuildingSO : ScriptableObject
{
    public int GoldCost;
    public string Description;

    public int Damage;
    public float AttackRate;
}
