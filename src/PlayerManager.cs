/*
 * Singleton that stores the player's wood, fish and coins. Awake seeds them from inspector values
 * and pushes them to UIManager. AddResource and RemoveResource change the amount of the given type
 * and refresh that label. CheckIfHasResources only compares, so callers pair it with
 * RemoveResource. CheckIfHasResourcesRemoveResources checks and subtracts in one call.
 */
using UnityEngine;

// classe temporanea per gestire le risorse del giocatore
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;
    [SerializeField] private UIManager uiManager;

    private Resource woodResource;
    private Resource fishResource;
    private Resource coinResource;

    [SerializeField] private Resource initialWoodResources;
    [SerializeField] private Resource initialFishResources;
    [SerializeField] private Resource initialCoinResources;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Resource is a class, so these share the inspector's objects; play changes those same
        // instances.
        woodResource = initialWoodResources;
        fishResource = initialFishResources;
        coinResource = initialCoinResources;

        // Starting values reach the labels here, so uiManager must be assigned before this Awake
        // runs.
        uiManager.UpdateText(woodResource);
        uiManager.UpdateText(fishResource);
        uiManager.UpdateText(coinResource);
    }

    /// <summary>
    /// Adds with no upper limit; an unknown type changes nothing and only logs.
    /// </summary>
    public void AddResource(Resource resource)
    {
        if (resource.type == utilities.ResourceType.Wood)
        {
            woodResource.quantity += resource.quantity;
            uiManager.UpdateText(woodResource);
        }
        else if (resource.type == utilities.ResourceType.Fish)
        {
            fishResource.quantity += resource.quantity;
            uiManager.UpdateText(fishResource);
        }
        else if (resource.type == utilities.ResourceType.Coin)
        {
            coinResource.quantity += resource.quantity;
            uiManager.UpdateText(coinResource);
        }

        else
        {
            Debug.Log("Add() ERROR");
        }

    }
    /// <summary>
    /// Subtracts without its own check, so callers test CheckIfHasResources first.
    /// </summary>
    public void RemoveResource(Resource resource)
    {
        if (resource.type == utilities.ResourceType.Wood)
        {
            woodResource.quantity -= resource.quantity;
            uiManager.UpdateText(woodResource);
        }
        else if (resource.type == utilities.ResourceType.Fish)
        {
            fishResource.quantity -= resource.quantity;
            uiManager.UpdateText(fishResource);
        }
        else if (resource.type == utilities.ResourceType.Coin)
        {
            coinResource.quantity -= resource.quantity;
            uiManager.UpdateText(coinResource);
        }
        else
        {
            Debug.Log("Remove() ERROR");
        }
    }

    /// <summary>
    /// Example: holding 5 wood, a cost of 5 wood returns true and a cost of 6 returns false with a
    /// log. Any type other than the three returns false without logging.
    /// </summary>
    public bool CheckIfHasResources(Resource resource)
    {
        if (resource.type == utilities.ResourceType.Wood)
        {
            if (woodResource.quantity >= resource.quantity)
            {
                return true;
            }
            else
            {
                Debug.Log("non hai abbastanza legna");
                return false;
            }
        }

        else if (resource.type == utilities.ResourceType.Fish)
        {
            if (fishResource.quantity >= resource.quantity)
            {
                return true;
            }
            else
            {
                Debug.Log("non hai abbastanza pesce");
                return false;
            }
        }
        else if (resource.type == utilities.ResourceType.Coin)
        {
            if (coinResource.quantity >= resource.quantity)
            {
                return true;
            }
            else
            {
                Debug.Log("non hai abbastanza monete");
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Gives the same result as CheckIfHasResources, but on success also subtracts the cost and
    /// refreshes the label; on failure nothing is taken.
    /// </summary>
    public bool CheckIfHasResourcesRemoveResources(Resource resource)
    {
        if (resource.type == utilities.ResourceType.Wood)
        {
            if (woodResource.quantity >= resource.quantity)
            {
                woodResource.quantity -= resource.quantity;
                uiManager.UpdateText(woodResource);

                return true;
            }
            else
            {
                Debug.Log("non hai abbastanza legna");
                return false;
            }
        }

        else if (resource.type == utilities.ResourceType.Fish)
        {
            if (fishResource.quantity >= resource.quantity)
            {
                fishResource.quantity -= resource.quantity;
                uiManager.UpdateText(fishResource);

                return true;
            }
            else
            {
                Debug.Log("non hai abbastanza pesce");
                return false;
            }
        }
        else if (resource.type == utilities.ResourceType.Coin)
        {
            if (coinResource.quantity >= resource.quantity)
            {
                coinResource.quantity -= resource.quantity;
                uiManager.UpdateText(coinResource);

                return true;
            }
            else
            {
                Debug.Log("non hai abbastanza monete");
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
