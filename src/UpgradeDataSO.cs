/*
 * Asset listing one stats entry per rank; Dragon and Structure index it by their current rank.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "UpgradeDataSO")]
public class UpgradeDataSO : ScriptableObject
{
    public List<IdSO> myList = new List<IdSO>();
}
