/*
 * Sample IdSO asset that adds a name and a cost.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Example Card SO")]
public class ExampleCardSO : IdSO
{
    public string Name;
    public int Cost;
}
