using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SingleUpgrade
{
    public Resource cost;
    public int resourceQuantity;
    public float coolDown;
}

/// <summary>
/// Separate from UpgradeDataSO, which is the type Dragon and Structure read.
/// </summary>
public class UpgradesDataSO : ScriptableObject
{
    // serve per avere tutti i dati sui livelli di ogni edificio/drago suddivisi in lista di elementi specifici
    public List<SingleUpgrade> upgrades = new List<SingleUpgrade>();
}
