/*
 * Covers pet houses, pets and food bowls on the ready farm: buying a house and a puppy with
 * tickets, filling bowls by dropping dog food from the house's operations, feeding over time, XP
 * from tapping a pet, and persistence across a restart. Pets and Bowls read the live managers for
 * one house client id. Costs are confirmed by reading the stored dog food and the ticket counts
 * back by meta id.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class PetTests : AnimalFarmTest
{
    // The ready farm's dog house ph1 stands at 24,36 (22..24 x 34..36); a tap on 22 34 lands on it.
    private const string House = "22 34", DogFood = "3_1_5", RedTicket = "2_11_1", GreenTicket = "2_11_2";

    /// <summary>
    /// Copies the habitat's ELArray into a typed array by index; a null lookup becomes an empty
    /// array, so Assert.Single reports a count failure instead of a null error.
    /// </summary>
    private static SCPet[] Pets(string house)
    {
        ELArray pets = SCGameState.sharedGameState().getPetManager().getAnimalsOfHabitat(house);
        return pets == null ? new SCPet[0] : Enumerable.Range(0, pets.count()).Select(i => (SCPet)pets.getValueAtIndex(i)).ToArray();
    }

    private static SCPetBowl[] Bowls(string house)
    {
        ELArray bowls = SCGameState.sharedGameState().getPetBowlManager().getBowlsForPetHouseR(house);
        return bowls == null ? new SCPetBowl[0] : Enumerable.Range(0, bowls.count()).Select(i => (SCPetBowl)bowls.getValueAtIndex(i)).ToArray();
    }

    private static int Tickets(string key) => User.getTicketsCountForMetaId(key);

    [Fact]
    public void APetHouseAndAPuppyAreBoughtThePuppyEatsFromItsBowlAndAllSurvivesARestart()
    {
        // Empties the save's pet houses so the test buys the only one; its client id is then read
        // back from the farm.
        Play(data => data["grid_objs"]["pet_houses"] = JsonMapper.ToObject("[]"));
        Do("click SCControlLayer.shopClicked", "wait 0.5", "click SCShopScene.containerTabPressed", "wait 0.5");
        BuyFromShop("Dog house", 26, 38);
        // The dog house costs 50 of the 500 starting coins.
        Assert.Equal(450, User.getCoins());
        string house = ((SCPetHouse)SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getPetHousesR().getValueAtIndex(0)).getClientId();
        Do("click SCControlLayer.shopClicked", "wait 0.5");

        // An empty house opens the shop's animal tab; the puppy costs 2 red and 1 green ticket.
        Assert.Contains("itemNameLabel: Puppy", Do("tap " + House, "wait 0.5", "screen"));
        BuyFromShop("Puppy", 22, 40);
        // Red tickets go from 3 to 1 and green tickets from 3 to 2.
        Assert.Equal(1, Tickets(RedTicket));
        Assert.Equal(2, Tickets(GreenTicket));
        SCPet puppy = Assert.Single(Pets(house));
        Assert.Equal(sc_kPetBowlStatus.sc_kPetBowlStatusEmpty, Assert.Single(Bowls(house)).getState());

        // A house with a pet opens its operations: the dog food fills the empty bowl.
        Do("tap " + House, "wait 0.5");
        DropOver(Cell<SCPetOperation>(DogFood), 22, 34);
        // One drop uses one dog food, so the stock goes from 3 to 2.
        Assert.Equal(2, Stored(DogFood));
        Assert.Equal(sc_kPetBowlStatus.sc_kPetBowlStatusFilled, Bowls(house)[0].getState());

        // Hungry after its first action, the puppy goes to the bowl and eats it empty.
        long boughtFed = puppy.getFeedTime();
        // Fourteen seconds cover the puppy's first action and its walk to the bowl; after that,
        // its feed time has moved past the time set at purchase.
        Do("wait 14");
        Assert.Equal(sc_kPetBowlStatus.sc_kPetBowlStatusEmpty, Bowls(house)[0].getState());
        long fed = puppy.getFeedTime();
        Assert.True(fed > boughtFed);

        Restart();
        // The restart must bring back the same feed time, the single bowl, the spent tickets and
        // the house's filled state from the save.
        Assert.Equal(fed, Assert.Single(Pets(house)).getFeedTime());
        Assert.Single(Bowls(house));
        Assert.Equal(1, Tickets(RedTicket));
        Assert.Equal(sc_kHabitantState.sc_kHabitantStateFilled, ((SCPetHouse)SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getPetHousesR().getValueAtIndex(0)).getCurrentstate());
    }

    [Fact]
    public void APetGivesXpOnlyOnceItsCoolingTimeHasPassed()
    {
        Play();
        Do("tap " + House, "wait 0.5");
        BuyFromShop("Puppy", 22, 40);
        SCPet puppy = Pets("ph1")[0];
        long xp = User.getExperience(), since = puppy.getLastXpCollectionTime();

        // The whistle within the 3 s cooling time (as the game's clock tells) calls the puppy
        // home and pays nothing.
        Do("tap " + House, "wait 0.3");
        DropOver(Cell<SCPetOperation>("pets_fetch_key"), 22, 34);
        // The check runs only while the game clock is still inside the 3 s window, because real
        // time can pass it between commands.
        if (ServerTime - since <= 3) Assert.Equal(xp, User.getExperience());
        // Past it, a tap on the puppy pays 2 XP and starts the cooling time again.
        xp = User.getExperience();
        // Waits up to 5 s for the cooling time, counted from the last collection, to pass.
        WaitFor(() => ServerTime - puppy.getLastXpCollectionTime() > 3, 5);
        Do("tap " + puppy.getLocation().x + " " + puppy.getLocation().y, "wait 0.2");
        Assert.Equal(xp + 2, User.getExperience());
        since = puppy.getLastXpCollectionTime();
        Do("tap " + puppy.getLocation().x + " " + puppy.getLocation().y, "wait 0.2");
        // A second tap right away falls inside the new window and must leave XP where the first
        // tap put it.
        if (ServerTime - since <= 3) Assert.Equal(xp + 2, User.getExperience());
    }

    [Fact]
    public void WithTwoPetsEachDropOfFoodFillsOneBowl()
    {
        // Four red tickets pay for two puppies at 2 each.
        Play(data => data["user"]["tickets"][RedTicket] = 4);
        Do("tap " + House, "wait 0.5");
        BuyFromShop("Puppy", 22, 40);
        Do("click SCControlLayer.shopClicked", "wait 0.5", "click SCShopScene.animalTabPressed", "wait 0.5");
        BuyFromShop("Puppy", 20, 42);
        Do("tap " + House, "wait 0.5");
        DropOver(Cell<SCPetOperation>(DogFood), 22, 34);
        DropOver(Cell<SCPetOperation>(DogFood), 22, 34);
        // Two pets give two empty bowls, so both drops are taken: dog food falls from 3 to 1 and
        // no shortage popup opens.
        Assert.Equal(1, Stored(DogFood));
        Assert.DoesNotContain("SCResourceNeedPopUpLayer/PopupGUI", Do("screen"));
    }

    [Fact]
    public void WithoutTicketsThePetIsRefusedAndWithoutFoodTheBowlStaysEmpty()
    {
        Play(data => SetStored(data, "barn_items", DogFood, 0));
        Do("tap " + House, "wait 0.5");
        BuyFromShop("Puppy", 22, 40);
        Do("click SCControlLayer.shopClicked", "wait 0.5", "click SCShopScene.animalTabPressed", "wait 0.5");
        BuyFromShop("Puppy", 20, 42);
        // The second puppy needs 2 red tickets but only 1 is left, so nothing is spent and no pet
        // is added.
        Assert.Contains("messageLbl_: Not enough tickets.", Do("screen"));
        Assert.Single(Pets("ph1"));
        Assert.Equal(1, Tickets(RedTicket));
        Do("click SCResourceNeedPopUpLayer.crossButtonPressed", "wait 0.5");

        Do("tap " + House, "wait 0.5");
        DropOver(Cell<SCPetOperation>(DogFood), 22, 34);
        Assert.Contains("SCResourceNeedPopUpLayer/PopupGUI", Do("screen"));
        Assert.Equal(sc_kPetBowlStatus.sc_kPetBowlStatusEmpty, Bowls("ph1")[0].getState());
    }
}
