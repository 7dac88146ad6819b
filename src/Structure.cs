/*
 * Clickable building that produces resources. Start loads the rank 0 stats from myUpgrades. A
 * click while canRetrieve is true adds resourceProduced and starts the StructureTimer, which sets
 * canRetrieve to false until the countdown ends. UpgradeStructure pays upgradeCost and loads the
 * next rank's stats, including the new button text.
 */
using UnityEngine;

public class Structure : MonoBehaviour
{
    /// <summary>
    /// Index into myUpgrades.myList, starting at 0 and never raised past the last index.
    /// </summary>
    private int currentRank = 0;
    [SerializeField] private UpgradeDataSO myUpgrades;

    /// <summary>
    /// The same instance is passed to AddResource on every click; PrepareData overwrites its fields
    /// in place on each upgrade.
    /// </summary>
    Resource resourceProduced = new Resource();
    Resource upgradeCost = new Resource();

    private float coolDownInSeconds;
    [SerializeField] private StructureTimer timer;
    [SerializeField] private UpgradeButton upgradeButton;
    private bool canRetrieve = true;
    public ParticleSystem vfx;

    public bool CanRetrieve
    {
        get
        {
            return canRetrieve;
        }
        set
        {
            canRetrieve = value;
        }
    }
    void Start()
    {
        PrepareData(currentRank);
    }

    /// <summary>
    /// Each entry read is cast to Structure_SO, so every entry must be one or the cast throws.
    /// </summary>
    void PrepareData(int rank)
    {
        // da SO assegno dati relativi a stato corrente
        resourceProduced.type = ((Structure_SO)myUpgrades.myList[rank]).resourcesProducedType;
        resourceProduced.quantity = ((Structure_SO)myUpgrades.myList[rank]).resourcesProducedQuantity;
        coolDownInSeconds = ((Structure_SO)myUpgrades.myList[rank]).coolDown;

        // testo dell'upgrade
        upgradeButton.UpdateText(new Resource(((Structure_SO)myUpgrades.myList[rank]).upgradeCostQuantity, ((Structure_SO)myUpgrades.myList[rank]).upgradeCostType));

        upgradeCost.type = ((Structure_SO)myUpgrades.myList[rank]).upgradeCostType;
        upgradeCost.quantity = ((Structure_SO)myUpgrades.myList[rank]).upgradeCostQuantity;
    }

    /// <summary>
    /// Unity calls this on a click only if the object has a collider; the reward uses the current
    /// rank's amount.
    /// </summary>
    void OnMouseDown()
    {
        if (canRetrieve)
        {
            PlayerManager.Instance.AddResource(resourceProduced);
            timer.StartTimer(coolDownInSeconds);
        }
        else
        {
            Debug.Log("non puoi ancora prendere le risorse!");
        }
    }

    public void UpgradeStructure()
    {
        // Example: with 3 entries, ranks 0 and 1 can upgrade; at rank 2 the call returns without
        // paying anything.
        if (currentRank >= myUpgrades.myList.Count - 1)
        {
            return;
        }

        if (PlayerManager.Instance.CheckIfHasResources(upgradeCost))
        {
            PlayerManager.Instance.RemoveResource(upgradeCost);
            Debug.Log("hai fatto upgrade di: " + gameObject.name);

            currentRank++;
            // The new rank's cost replaces upgradeCost, so the next upgrade charges that rank's
            // price.
            PrepareData(currentRank);
        }
    }

    public void PlayVFX()
    {
        if (resourceProduced.quantity != 0) // robe casuali come scudo e struttura non hanno bisogno di avviare vfx
        {
            vfx.Play();
        }
    }
    public void StopVFX()
    {
        vfx.Stop();
    }
}
