/*
 * Runs one dragon's feed-and-grow cycle. Awake loads the stats for the current rank from
 * myUpgrades and shows the fish cost on the hunger button. Start plays the hatch animation and
 * starts a cooldown; when the cooldown ends the dragon turns angry, shows the feed button and
 * starts the patience timer. GiveFood pays fish, calms the dragon, hides the button and timer,
 * adds to the running food total, and CheckForUpgrade may raise the rank before restarting the
 * cooldown. AfterPatienceEnded removes the dragon, frees its nest and asks GameManager to check
 * for a loss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dragon : MonoBehaviour
{
    [SerializeField] private UpgradeDataSO myUpgrades;
    /// <summary>
    /// Index into myUpgrades.myList; entry 0 is the egg, so stats are read from index 1 onward.
    /// </summary>
    private int currentRank = 1; // 0 è uovo

    private int food;
    private float patience;
    private float coolDownInSeconds;
    private int threshold;
    /// <summary>
    /// Running total of fish fed across all ranks; only Awake resets it, so earlier feedings keep
    /// counting toward later thresholds.
    /// </summary>
    private int foodAmount;
    private bool isGrown;

    [SerializeField] private PatienceDragonTimer patienceTimer;
    [SerializeField] private UpgradeButton hungryButton;

    public GameObject eggMesh;
    public GameObject youngMesh;
    public GameObject adultMesh;

    public Animator eggAnimator;
    public Animator youngAnimator;
    public Animator adultAnimator;

    public string id;

    public int CurrentRank
    {
        get
        {
            return currentRank;
        }
    }
    public bool IsGrown
    {
        get
        {
            return isGrown;
        }
    }

    void Awake()
    {
        // Runs in Awake so the cooldown and cost are set before Start launches CoolDownCR.
        PrepareData(currentRank);

        foodAmount = 0;
    }
    /// <summary>
    /// Each entry read is cast to Dragon_SO, so every entry from index 1 to the last must be a
    /// Dragon_SO or the cast throws.
    /// </summary>
    void PrepareData(int rank)
    {
        // assegna dati dei vari upgrade
        food = ((Dragon_SO)myUpgrades.myList[rank]).foodQuantity;
        patience = ((Dragon_SO)myUpgrades.myList[rank]).patience;
        coolDownInSeconds = ((Dragon_SO)myUpgrades.myList[rank]).coolDown;
        threshold = ((Dragon_SO)myUpgrades.myList[rank]).upgradeThreshold;

        hungryButton.UpdateText(new Resource(food, utilities.ResourceType.Fish));
    }
    void Start()
    {
        StartCoroutine(EggAnimationCR());
        // Hatching and the first hunger countdown run side by side; the young mesh appears after 7
        // seconds whatever the cooldown is.
        StartCoroutine(CoolDownCR());
    }
    IEnumerator EggAnimationCR()
    {
        yield return new WaitForSeconds(2);

        eggAnimator.SetBool("AnimationStart", true);

        yield return new WaitForSeconds(5);

        TurnOnYoungMesh();
    }

    /// <summary>
    /// Waits the current rank's cooldown, then makes the dragon hungry; CheckForUpgrade starts it
    /// again after each feeding.
    /// </summary>
    IEnumerator CoolDownCR()
    {
        yield return new WaitForSeconds(coolDownInSeconds);

        Hunger();
    }

    void Hunger()
    {
        youngAnimator.SetBool("IsAngry", true);
        adultAnimator.SetBool("IsAngry", true);

        // Feeding is only possible while this button is shown, and the patience countdown starts
        // right after.
        TurnOnHungerButton();

        //metodo timer
        patienceTimer.StartTimer(patience);
    }

    void TurnOnHungerButton()
    {
        hungryButton.gameObject.SetActive(true);
    }
    void TurnOffHungerButton()
    {
        hungryButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the GameManager calls below still run with
    /// this instance; the nest is freed before the loss check so that check sees it empty.
    /// </summary>
    public void AfterPatienceEnded()
    {
        Destroy(this.gameObject);
        GameManager.Instance.FreeNest(id);
        GameManager.Instance.RemoveDragonFromList(this);
        GameManager.Instance.CheckLoseCondition();
    }

    /// <summary>
    /// Feeding costs the current rank's food in fish; if the player is short, nothing changes and
    /// the patience timer keeps running.
    /// </summary>
    public void GiveFood()
    {
        if (PlayerManager.Instance.CheckIfHasResources(new Resource(food, utilities.ResourceType.Fish)))
        {
            PlayerManager.Instance.RemoveResource(new Resource(food, utilities.ResourceType.Fish));
            youngAnimator.SetBool("IsAngry", false);
            adultAnimator.SetBool("IsAngry", false);

            TurnOffHungerButton();
            patienceTimer.gameObject.SetActive(false);

            foodAmount += food;

            // CheckForUpgrade also restarts the cooldown, so the next hunger is scheduled unless
            // the dragon has just finished growing.
            CheckForUpgrade(foodAmount);
        }
        else
        {
            Debug.Log("non hai abbastanza pesce");
        }
    }
    /// <summary>
    /// Example: with food 5 and thresholds 10 at rank 1 and 30 at rank 2, the second feeding brings
    /// the total to 10 and the rank to 2; the running total must then reach 30.
    /// </summary>
    void CheckForUpgrade(int foodAmount)
    {
        if (foodAmount >= threshold)
        {
            //passo all'upgrade successivo
            currentRank++;
            // The mesh changes before the range check; only rank 2 swaps to the adult mesh.
            ChangeMesh(currentRank);

            // With 3 list entries, reaching rank 3 means fully grown. The return skips the
            // cooldown restart below, so no new hunger cycle is scheduled.
            if (currentRank > myUpgrades.myList.Count - 1)
            {
                Debug.Log(gameObject.name + "ha finito upgrade");
                isGrown = true;
                StopCoroutine(CoolDownCR());
                // Victory is checked only when a dragon finishes growing.
                GameManager.Instance.CheckWinCondition();
                return;
            }
            else
            {
                //imposto dati nuovi upgrade
                PrepareData(currentRank);

                Debug.Log("Upgrade di " + gameObject.name + " , ora mangia " + food);
            }
        }
        StartCoroutine(CoolDownCR());
    }

    /// <summary>
    /// Ranks 0 and 1, and any rank above 2, leave the meshes unchanged.
    /// </summary>
    void ChangeMesh(int rank)
    {
        switch (rank)
        {
            case 0:
            case 1:
                break;
            case 2:
                TurnOnAdultMesh();
                break;
        }
    }

    void TurnOnYoungMesh()
    {
        eggMesh.SetActive(false);
        youngMesh.SetActive(true);
    }

    void TurnOnAdultMesh()
    {
        youngMesh.SetActive(false);
        adultMesh.SetActive(true);
    }
}
