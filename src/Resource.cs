/*
 * Serializable quantity and type pair used for costs, rewards and the player's holdings.
 */
using UnityEngine;

[System.Serializable]
public class Resource
{
    public int quantity;
    public utilities.ResourceType type;

    public Resource(int quantity, utilities.ResourceType type)
    {
        this.quantity = quantity;
        this.type = type;
    }

    public Resource()
    {

    }

}
