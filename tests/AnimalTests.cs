using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// On the farm of FarmJobTest: a restart as the player does it, the palette cell of an operation
// taken over two tiles of a farm object (the second move over the same object acts), and a shop
// item dragged onto the farm.
public abstract class AnimalFarmTest : FarmJobTest
{
    protected void Restart()
    {
        Do("quit");
        GameHost.Start(SaveDir);
        Do("click LoadingHandler.PlayGameButtonAction", "wait 0.5");
        AnswerStartNotes();
    }

    protected static string Cell<T>(string key) where T : SCOperation
    {
        return UnityEngine.Object.FindObjectsOfType<T>().First(o => o.getKey() == key && o.isActiveAndEnabled).gameObject.name;
    }

    protected string DropOver(string cell, int x, int y)
    {
        WaitForCamera();
        return Do("pointer down " + cell, "pointer drag " + cell + " " + x + " " + y,
            "pointer drag " + cell + " " + (x - 1) + " " + (y - 1), "pointer up " + cell, "wait 0.2");
    }

    // A shop cell's picture taken by the finger to grid point x,y: the object is put down 2 tiles
    // up and left of the finger, where the player sees it.
    protected string BuyFromShop(string item, int x, int y)
    {
        SCShopCell cell = UnityEngine.Object.FindObjectsOfType<SCShopCell>().First(c => c.currentItem != null && c.currentItem.getName() == item);
        int index = EngineHost.AllObjects.Where(g => g.name == "itemImage" && g.activeInHierarchy).ToList().IndexOf(cell.itemImage.gameObject);
        string image = "itemImage[" + index + "]";
        return Do("pointer down " + image, "pointer drag " + image + " " + x + " " + y, "pointer up " + image + " " + x + " " + y, "wait 0.5");
    }
}

public class AnimalTests : AnimalFarmTest
{
    // The chicken coop h1 (3 hens) covers 28..31 x 22..25, the cow pasture h2 (1 cow) 27..31 x 31..35.
    private const string ChickenFeed = "3_1_1", Egg = "3_4_2", CowFeed = "3_1_2";

    private static SCAnimal[] Animals(string habitat)
    {
        ELArray all = SCGameState.sharedGameState().getAnimalManager().getAnimalsOfHabitat(habitat);
        return Enumerable.Range(0, all.count()).Select(i => (SCAnimal)all.getValueAtIndex(i)).ToArray();
    }

    private static sc_kAnimalState[] States(string habitat, string habitatKey)
    {
        return Animals(habitat).Select(a => a.getCurrentstate(habitatKey)).ToArray();
    }

    [Fact]
    public void HensEatFeedProduceAcrossARestartAndGiveEggsWithXp()
    {
        Play();
        Do("tap 30 24", "wait 0.3");
        DropOver(Cell<SCAnimalOperation>(ChickenFeed), 30, 24);
        Assert.Equal(3, Stored(ChickenFeed));
        Assert.All(States("h1", "1_4_2"), s => Assert.NotEqual(sc_kAnimalState.sc_kAnimalStateHungry, s));
        long fedAt = Animals("h1")[0].getFeedTime();
        Assert.True(fedAt > 0);

        Restart();
        Assert.Equal(fedAt, Animals("h1")[0].getFeedTime());
        Assert.Equal(3, Stored(ChickenFeed));
        Do("wait 3", "tap 30 24", "wait 0.3");
        Assert.Contains("speedUpButtonTextLabel: Ready to collect", Do("screen"));
        long xp = User.getExperience();
        DropOver(Cell<SCAnimalOperation>(Constants.KEY_COLLECT_ACTION), 30, 24);

        Assert.Equal(6, Stored(Egg));
        Assert.Equal(xp + 3, User.getExperience());
        Assert.All(States("h1", "1_4_2"), s => Assert.Equal(sc_kAnimalState.sc_kAnimalStateHungry, s));
        Do("quit");
        JsonData saved = LastSave();
        Assert.All(saved["animals"].Cast<JsonData>().Where(a => (string)a["habitat_id"] == "h1"), a => Assert.Equal(0, (int)a["last_feed_time"]));
        Assert.Equal(6, (int)saved["barn_items"].Cast<JsonData>().First(b => (string)b["meta_id"] == Egg)["count"]);
    }

    [Fact]
    public void FeedingTakesOnlyTheHabitatsOwnFeedAndOnlyForItsKindOfAnimal()
    {
        Play();
        Do("tap 30 24", "wait 0.3");
        // The hens' feed over the cow pasture: the cow stays hungry, no feed is used.
        DropOver(Cell<SCAnimalOperation>(ChickenFeed), 29, 33);
        Assert.Equal(6, Stored(ChickenFeed));
        Assert.Equal(sc_kAnimalState.sc_kAnimalStateHungry, States("h2", "1_4_3")[0]);

        Do("tap 29 33", "wait 0.3");
        DropOver(Cell<SCAnimalOperation>(CowFeed), 29, 33);
        Assert.Equal(2, Stored(CowFeed));
        Assert.NotEqual(sc_kAnimalState.sc_kAnimalStateHungry, States("h2", "1_4_3")[0]);
        // A cow that is producing is not fed again.
        Do("tap 29 33", "wait 0.3");
        DropOver(Cell<SCAnimalOperation>(CowFeed), 29, 33);
        Assert.Equal(2, Stored(CowFeed));
    }

    [Fact]
    public void WithoutFeedTheResourceNeededPopupOpensAndTheCowStaysHungry()
    {
        Play(data => SetStored(data, "barn_items", CowFeed, 0));
        Do("tap 29 33", "wait 0.3");
        DropOver(Cell<SCAnimalOperation>(CowFeed), 29, 33);
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI", Do("screen"));
        Assert.Equal(sc_kAnimalState.sc_kAnimalStateHungry, States("h2", "1_4_3")[0]);
    }

    [Fact]
    public void CollectingIntoAFullBarnOpensTheStorageFullPopupAndKeepsTheEggs()
    {
        // 36 goods in the barn: feeding takes 3 feed, so there is room for 1 of the 3 eggs.
        Play(data => data["grid_objs"]["barn"]["capacity"] = 34);
        Do("tap 30 24", "wait 0.3");
        DropOver(Cell<SCAnimalOperation>(ChickenFeed), 30, 24);
        Do("wait 3", "tap 30 24", "wait 0.3");
        DropOver(Cell<SCAnimalOperation>(Constants.KEY_COLLECT_ACTION), 30, 24);

        Assert.Contains("SCStorageFullPopUpLayer/PopupGUI", Do("screen"));
        Assert.Equal(4, Stored(Egg));
        Assert.Equal(2, States("h1", "1_4_2").Count(s => s == sc_kAnimalState.sc_kAnimalStateProductive));
    }

    [Fact]
    public void AHenBoughtInTheShopJoinsTheCoopButACowIsRefusedThere()
    {
        Play();
        Do("click SCControlLayer.shopClicked", "wait 0.5", "click SCShopScene.animalTabPressed", "wait 0.5");
        BuyFromShop("Chicken", 32, 26);
        Assert.Equal(4, Animals("h1").Length);
        Assert.Equal(492, User.getCoins());
        // The coop still has room, so the shop opens again; a cow dropped on the coop is not paid.
        BuyFromShop("Cow", 32, 26);
        Assert.Equal(4, Animals("h1").Length);
        Assert.Single(Animals("h2"));
        Assert.Equal(492, User.getCoins());
        Do("quit");
        Assert.Equal(4, LastSave()["animals"].Cast<JsonData>().Count(a => (string)a["habitat_id"] == "h1"));
    }
}
