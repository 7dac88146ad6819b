/*
 * Plays the scene that NewGame.Start builds using only Player's text commands, then reads the
 * screen back through GameObject.Find, so every check sees only active objects. Start runs again
 * before each test and marks all earlier objects destroyed before rebuilding, but Time.time and
 * the engine's static state carry over from test to test. Because every test shares that one
 * static engine, the assembly attribute turns off parallel runs. The expected numbers follow from
 * the stock, ranks and costs set in NewGame.Build.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads "NewGame" as the start builds it and plays it through Player's commands.
public class GameTests
{
    /// <summary>
    /// xUnit makes a fresh instance for each test, so each test starts from a newly built scene
    /// with 10 wood, 5 fish and 15 coin.
    /// </summary>
    public GameTests()
    {
        NewGame.Start();
    }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Do(command);
        }
    }

    static bool Shown(string name)
    {
        // Destroyed objects leave Engine.objects and Find skips inactive ones, so false means the
        // object is either hidden or gone.
        return GameObject.Find(name) != null;
    }

    static TextMeshProUGUI Label(string name)
    {
        // An object that is not on screen makes Find return null, so reading its label throws
        // instead of failing an assertion.
        return GameObject.Find(name).GetComponent<TextMeshProUGUI>();
    }

    static string Bar()
    {
        // The order is wood, fish, coin, matching the starting "10 5 15".
        return Label("WoodText").text + " " + Label("FishText").text + " " + Label("CoinText").text;
    }

    static string Sprite(string name)
    {
        return GameObject.Find(name).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void StartShowsResourcesPricesAndFirstCosts()
    {
        Assert.Equal("10 5 15", Bar());
        // "x 10" is Forest rank 0's upgrade cost. The Lake icon shows wood because StructureRank
        // makes every upgrade cost wood.
        Assert.Equal("x 10", Label("ForestUpgrade").text);
        Assert.Equal(NewGame.woodColor, Label("LakeUpgrade").color);
        Assert.Equal("wood", Sprite("LakeUpgradeIcon"));
        // The shop items are read only after this click, because Find cannot reach them while the
        // shop is hidden.
        Do("click ShopButton");
        Assert.Equal("10", Label("Egg1").text);
        Assert.Equal(NewGame.coinColor, Label("Egg2").color);
        Assert.Equal("coin", Sprite("Egg2Icon"));
        Assert.Equal(NewGame.fishColor, Label("Pack").color);
        Assert.Equal("fish", Sprite("PackIcon"));
        Assert.Equal("10", Label("PackProduct").text);
        Assert.Equal(NewGame.coinColor, Label("PackProduct").color);
        Assert.Equal("coin pack", Sprite("PackProductImage"));
    }

    [Fact]
    public void CollectingWaitsForTheCooldown()
    {
        // Collecting at rank 0 gives 5 wood (10 + 5 = 15) and starts the 60 s timer, shown as
        // "01:00". "wait 0.5" runs 5 frames.
        Do("click Forest", "wait 0.5");
        Assert.Equal("15 5 15", Bar());
        Assert.Equal("01:00", Label("ForestTimer").text);
        Assert.False(GameObject.Find("ForestVFX").GetComponent<ParticleSystem>().isPlaying);
        // A click during the cooldown is expected to add nothing. After 59.5 s the timer shows
        // "00:01", and after 60 s it is expected to be hidden with the particles playing.
        Do("click Forest", "wait 59");
        Assert.Equal("15 5 15", Bar());
        Assert.Equal("00:01", Label("ForestTimer").text);
        Do("wait 0.5");
        Assert.False(Shown("ForestTimer"));
        Assert.True(GameObject.Find("ForestVFX").GetComponent<ParticleSystem>().isPlaying);
        Do("click Forest");
        Assert.Equal("20 5 15", Bar());
    }

    [Fact]
    public void UpgradePaysAndMovesToTheNextRank()
    {
        // Paying 10 wood leaves 0, and the label is expected to show the next rank's cost of 20.
        // The Lake upgrade then needs 10 wood that the player lacks, so nothing changes.
        Do("click ForestUpgrade");
        Assert.Equal("0 5 15", Bar());
        Assert.Equal("x 20", Label("ForestUpgrade").text);
        Do("click LakeUpgrade");
        Assert.Equal("0 5 15", Bar());
        Assert.Equal("x 10", Label("LakeUpgrade").text);
        // Forest rank 1 gives 10 wood every 30 s: 0 + 10 = 10, and the timer shows "00:30".
        Do("click Forest");
        Assert.Equal("10 5 15", Bar());
        Assert.Equal("00:30", Label("ForestTimer").text);
    }

    [Fact]
    public void LastRankIsNeverPaid()
    {
        // Trace: the upgrade takes 10 → 0 wood, then two collections 30 s apart bring it to 20. At
        // the last rank, the upgrade click is expected to charge nothing and keep "x 20".
        Do("click ForestUpgrade", "click Forest", "wait 30", "click Forest", "wait 30");
        Assert.Equal("20 5 15", Bar());
        Do("click ForestUpgrade");
        Assert.Equal("20 5 15", Bar());
        Assert.Equal("x 20", Label("ForestUpgrade").text);
    }

    [Fact]
    public void ShopOpensAndCloses()
    {
        Do("click ShopButton");
        Assert.True(Shown("Shop"));
        Do("click CloseShop");
        Assert.False(Shown("Shop"));
    }

    [Fact]
    public void PackTradesBillForProduct()
    {
        // The pack trades 5 fish for 10 coin (5 → 0 fish, 15 → 25 coin). With no fish left, the
        // second click is expected to change nothing.
        Do("click ShopButton", "click Pack");
        Assert.Equal("10 0 25", Bar());
        Do("click Pack");
        Assert.Equal("10 0 25", Bar());
    }

    [Fact]
    public void EggGoesIntoItsEmptyNestAndHatches()
    {
        // Egg1 takes 15 → 5 coin. Egg2 costs 10 with only 5 held, so it is refused.
        Do("click ShopButton", "click Egg1", "click Egg2");
        Assert.Equal("10 5 5", Bar());
        Assert.False(Shown("Dragon2(Clone)"));
        // After the pack brings coin back to 15, a second Egg1 for the already full nest is
        // expected to charge nothing and add no second dragon.
        Do("click Pack", "click Egg1");
        Assert.Equal("10 0 15", Bar());
        Assert.Single(GameObject.Find("Dragons").transform.Cast<Transform>());
        // The expected hatching times are: AnimationStart set by 2 s, the egg mesh still there at
        // 6.5 s, and the young mesh replacing it at 7 s.
        Do("wait 2");
        Assert.True(GameObject.Find("EggMesh1").GetComponent<Animator>().GetBool("AnimationStart"));
        Do("wait 4.5");
        Assert.True(Shown("EggMesh1"));
        Do("wait 0.5");
        Assert.False(Shown("EggMesh1"));
        Assert.True(Shown("YoungMesh1"));
    }

    [Fact]
    public void FeedingClearsHungerAndRanksUpOnTheTotal()
    {
        Do("click ShopButton", "click Egg1", "click Pack", "wait 10");
        // After 10 s the young dragon is expected to be angry and to ask for its rank's 5 food.
        Assert.Equal("x 5", Label("Feed1").text);
        Assert.True(GameObject.Find("YoungMesh1").GetComponent<Animator>().GetBool("IsAngry"));
        // Feeding with 0 fish is expected to be refused, while the 20 s patience counts down to
        // "00:19" after one second.
        Do("click Feed1", "wait 1");
        Assert.Equal("10 0 15", Bar());
        Assert.Equal("00:19", Label("Patience1").text);
        // The Lake adds 10 fish and the feed takes 5, leaving 5. The feed button and the patience
        // timer are then expected to hide.
        Do("click Lake", "click Feed1");
        Assert.Equal("10 5 15", Bar());
        Assert.False(Shown("Feed1") || Shown("Patience1"));
        Assert.False(GameObject.Find("YoungMesh1").GetComponent<Animator>().GetBool("IsAngry"));
        // A second feed after the 10 s cooldown brings the total food to 10, which meets the young
        // threshold of 10. The adult then asks for 10 food.
        Do("wait 10", "click Feed1");
        Assert.True(Shown("AdultMesh1"));
        Do("wait 10");
        Assert.Equal("x 10", Label("Feed1").text);
    }

    [Fact]
    public void LostDragonFreesItsNestAndEndsTheGame()
    {
        // An unfed dragon is expected to be gone within 31 s with no game over yet.
        Do("click ShopButton", "click Egg1", "wait 31");
        Assert.False(Shown("Dragon1(Clone)"));
        Assert.False(Shown("GameOver"));
        // The pack raises coin from 5 to 15, the freed nest accepts a new Egg1, and only then is
        // GameOver expected.
        Do("wait 2", "click Pack", "click Egg1");
        Assert.True(Shown("GameOver"));
        Assert.True(Shown("Dragon1(Clone)"));
    }

    [Fact]
    public void LostDragonBesideAFullNestIsNoGameOver()
    {
        // Dragon 2 is fed and dragon 1 is not. Losing dragon 1 while nest 2 still holds a dragon
        // is expected to end nothing.
        Do("click ShopButton", "click Egg1", "click Pack", "click Egg2", "wait 10", "click Lake", "click Feed2", "wait 25");
        Assert.False(Shown("Dragon1(Clone)"));
        Assert.True(Shown("Dragon2(Clone)"));
        Assert.False(Shown("GameOver"));
    }

    [Fact]
    public void AllNestsGrownWinsAndNoneGetsHungryAgain()
    {
        Do("click ShopButton", "click Egg1", "click Pack", "click Egg2", "click CloseShop");
        // Each 11 s round collects the Lake twice, since its cooldown is 5 s, and feeds both
        // dragons. Victory is expected between 1.9 s and 2.1 s after the last round.
        for (int round = 0; round < 4; round++)
        {
            Do("wait 5", "click Lake", "wait 6", "click Lake", "click Feed1", "click Feed2");
        }
        Do("wait 1.9");
        Assert.False(Shown("Victory"));
        Do("wait 0.2");
        Assert.True(Shown("Victory"));
        Do("wait 30");
        Assert.False(Shown("Feed1") || Shown("Feed2") || Shown("GameOver"));
    }

    [Fact]
    public void PlayAgainLoadsAFreshGame()
    {
        // PlayAgain is expected to reload the scene with the starting stock.
        Do("click ShopButton", "click Egg1", "click Lake", "wait 33", "click GameOverPlayAgain");
        Assert.Equal("10 5 15", Bar());
        Assert.False(Shown("GameOver") || Shown("Shop") || Shown("Dragon1(Clone)"));
        // The Lake adds 10 fish (15) and the egg takes 10 coin (5), giving "10 15 5".
        Do("click Lake", "click ShopButton", "click Egg1");
        Assert.Equal("10 15 5", Bar());
        Assert.True(Shown("Dragon1(Clone)"));
    }

    [Fact]
    public void EscapeQuits()
    {
        // The escape frame is expected to set Engine.quit. The next test's Start clears it again.
        Do("wait 1");
        Assert.False(Engine.quit);
        Do("key escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LabelsFaceTheCamera()
    {
        Do("click ShopButton", "click Egg1");
        Transform label = GameObject.Find("Label1").transform;
        // The camera is moved after the label exists, so one frame is expected to turn the label
        // toward the camera's new place.
        Camera.main.transform.position = new Vector3(5, 0, 0);
        Do("wait 0.1");
        Assert.Equal((Camera.main.transform.position - label.position).normalized, label.forward);
    }

    [Fact]
    public void DictionaryKeepsTheFirstOfOneId()
    {
        IdSO first = ScriptableObject.CreateInstance<IdSO>(), second = ScriptableObject.CreateInstance<IdSO>(), other = ScriptableObject.CreateInstance<IdSO>();
        // Two entries share the id "a", and the first one is expected to be kept.
        first.Id = second.Id = "a";
        other.Id = "b";
        IdDatabaseSO database = ScriptableObject.CreateInstance<IdDatabaseSO>();
        database.List = new List<IdSO> { first, second, other };
        database.MakeDictionary();
        Assert.Equal(2, database.Dictionary.Count);
        Assert.Same(first, database.Dictionary["a"]);
        Assert.Same(other, database.Dictionary["b"]);
    }

    [Fact]
    public void PayingInOneCallTakesAllOrNothing()
    {
        // Paying 15 coin takes it all, leaving 0. Asking for 6 fish while only 5 are held is
        // expected to fail and take nothing.
        Assert.True(PlayerManager.Instance.CheckIfHasResourcesRemoveResources(new Resource(15, ResourceType.Coin)));
        Assert.Equal("10 5 0", Bar());
        Assert.False(PlayerManager.Instance.CheckIfHasResourcesRemoveResources(new Resource(6, ResourceType.Fish)));
        Assert.Equal("10 5 0", Bar());
    }

    [Fact]
    public void CoinCostsAndUnknownTypesOnlyLog()
    {
        UpgradeButton button = GameObject.Find("ForestUpgrade").GetComponent<UpgradeButton>();
        // The button is given only wood and fish colors, so a coin cost is expected to show "x 3"
        // in the wood color.
        button.UpdateText(new Resource(3, ResourceType.Coin));
        Assert.Equal("x 3", Label("ForestUpgrade").text);
        Assert.Equal(NewGame.woodColor, Label("ForestUpgrade").color);
        // Value 7 is none of the three ResourceType members, so adding, removing and checking it
        // are expected to leave the bar unchanged.
        Resource unknown = new Resource(4, (ResourceType)7);
        PlayerManager.Instance.AddResource(unknown);
        PlayerManager.Instance.RemoveResource(unknown);
        Assert.False(PlayerManager.Instance.CheckIfHasResources(unknown));
        Assert.False(PlayerManager.Instance.CheckIfHasResourcesRemoveResources(unknown));
        Assert.Equal("10 5 15", Bar());
    }
}
