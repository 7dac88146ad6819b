/*
 * Base asset carrying a string Id, shared by the dragon, structure and card assets.
 */
using UnityEngine;


public class IdSO : ScriptableObject
{
    public string Id;

}
