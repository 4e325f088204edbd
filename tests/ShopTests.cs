using System;
using System.IO;
using LitJson;
using Xunit;

// The shop: items dragged out of their cells onto the farm are paid for and placed; objects are
// picked up with a long press and moved, rotated, stored and deleted through the attribute window.
public class ShopTests : GameTest
{
    // The level-4 farm with the player's purse set, answered past its start notes.
    private void StartWithPurse(int coins, int gems)
    {
        Play(data =>
        {
            data["user"]["coins"] = coins;
            data["user"]["bucks"] = gems;
        });
    }

    private void Ready()
    {
        StartFarm();
        AnswerStartNotes();
    }

    // A finger pulls the n-th item of the open tab out of its cell and lets it go over grid point
    // x,y; the object stands two tiles up and left of the finger.
    private string DragOut(int cell, int x, int y)
    {
        string item = "ShopCellItemSelect[" + cell + "]";
        return Do("pointer down " + item, "pointer drag " + item + " " + x + " " + y, "pointer up " + item + " " + x + " " + y, "wait 0.3");
    }

    private JsonData Decorations()
    {
        Do("wait 1.1");
        return LastSave()["grid_objs"]["decorations"];
    }

    private static JsonData At(JsonData objects, string metaId, int x, int y)
    {
        foreach (JsonData o in objects)
        {
            if ((string)o["meta_id"] == metaId && (int)o["pos_x"] == x && (int)o["pos_y"] == y)
            {
                return o;
            }
        }
        return null;
    }

    [Fact]
    public void ABenchDraggedOutOfTheShopIsPaidForAndStandsWhereItWasDropped()
    {
        Ready();
        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed");
        Assert.Contains("itemNameLabel: Bench", Do("screen"));

        DragOut(0, 46, 35);

        Assert.Contains("coinsCountLabel: 480", Do("screen"));
        Assert.NotNull(At(Decorations(), "1_2_1", 44, 33));
        Assert.Equal(480, (int)LastSave()["user"]["coins"]);
    }

    [Fact]
    public void ALongPressPicksAnObjectUpToRotateAndMoveIt()
    {
        Ready();
        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed");
        DragOut(0, 46, 35);
        Do("click SCControlLayer.shopClicked");

        // Move, delete, rotate: the manipulation slots of the attribute window, in that order.
        Do("longtap 44 33", "pointer down SCManipulationOperation[2]", "pointer up SCManipulationOperation[2]");
        Do("drag 44 33 50 40", "tap 60 50");

        JsonData bench = At(Decorations(), "1_2_1", 48, 38);
        Assert.NotNull(bench);
        Assert.Equal((int)sc_kObjectOrientation.sc_kObjectOrientationRearLeft, (int)bench["orientation"]);
        Assert.Null(At(LastSave()["grid_objs"]["decorations"], "1_2_1", 44, 33));

        // A habitat's window holds only the rotate slot; the coop faces so after a restart too.
        Do("longtap 30 24", "pointer down SCManipulationOperation[0]", "pointer up SCManipulationOperation[0]", "tap 60 50", "quit");
        StartFarm(false);
        SCHabitant coop = (SCHabitant)SCGameState.sharedGameState().getFarmManager().getCurrentFarm().getHabitatsR().getValueAtIndex(0);
        Assert.Equal(sc_kObjectOrientation.sc_kObjectOrientationRearLeft, coop.getOrientation());
    }

    [Fact]
    public void AStoredObjectIsPlacedAgainFromTheInventoryForFreeAndADeletedOneIsGone()
    {
        Ready();
        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed");
        DragOut(0, 46, 35);
        Do("click SCControlLayer.shopClicked", "longtap 44 33", "pointer down SCManipulationOperation[0]", "pointer up SCManipulationOperation[0]");
        Assert.Null(At(Decorations(), "1_2_1", 44, 33));
        Assert.Equal(1, (int)LastSave()["inventory"][0]["count"]);

        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed");
        Assert.Contains("inventoryCountLabel: 1", Do("screen"));
        DragOut(0, 56, 45);
        Assert.NotNull(At(Decorations(), "1_2_1", 54, 43));
        Assert.Equal(480, (int)LastSave()["user"]["coins"]);
        Assert.Equal(0, (int)LastSave()["inventory"][0]["count"]);

        Do("click SCControlLayer.shopClicked", "longtap 54 43", "pointer down SCManipulationOperation[1]", "pointer up SCManipulationOperation[1]");
        Assert.Contains("Do you really want to delete Bench?", Do("screen"));
        Do("click SCDeleteObjectConfirm.deleteButtonPressed");
        Assert.Null(At(Decorations(), "1_2_1", 54, 43));
    }

    [Fact]
    public void ATakenPlaceOrAUsedUpAllowanceBuysNothing()
    {
        Ready();
        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed");
        DragOut(0, 26, 24);
        Assert.Contains("statusLabel: Not enough space.", Do("screen"));
        Assert.Equal(1, Decorations().Count);

        // The dog house: one allowed at level 4, and the farm has it.
        Do("click SCShopScene.containerTabPressed");
        Assert.Contains("itemCountLabel: 1/1", Do("screen"));
        DragOut(1, 46, 35);
        Assert.Equal(1, LastSave()["grid_objs"]["pet_houses"].Count);
        Assert.Equal(500, (int)LastSave()["user"]["coins"]);
    }

    [Fact]
    public void EachFieldCostsMoreThanTheLastAndFencesJoinTheirNeighbours()
    {
        Ready();
        Do("click SCControlLayer.shopClicked", "click SCShopScene.containerTabPressed");
        Assert.Contains("itemPriceLabel: 40", Do("screen"));
        DragOut(0, 46, 35);
        string screen = Do("screen");
        Assert.Contains("coinsCountLabel: 460", screen);
        Assert.Contains("itemPriceLabel: 45", screen);
        Assert.Contains("itemCountLabel: 7/12", screen);

        Do("click SCShopScene.decorationTabPressed");
        DragOut(2, 52, 42);
        DragOut(2, 53, 42);
        JsonData decorations = Decorations();
        Assert.Equal((int)sc_kFenceTexture.sc_kFenceTextureRight, (int)At(decorations, "1_2_3", 50, 40)["fence_type"]);
        Assert.Equal((int)sc_kFenceTexture.sc_kFenceTextureSimple, (int)At(decorations, "1_2_3", 51, 40)["fence_type"]);
        Assert.Equal(450, (int)LastSave()["user"]["coins"]);
    }

    [Fact]
    public void ShortOfCoinsTheGemsMakeUpTheDifferenceAndShortOfGemsNothingIsBought()
    {
        StartWithPurse(10, 1);
        Do("click SCControlLayer.shopClicked", "click SCShopScene.decorationTabPressed");
        DragOut(3, 46, 35);
        Assert.Contains("titleLabel: Not enough gems.", Do("screen"));
        // Closed, the popup leaves the gnome unpaid; the next touch sends it back to the shop.
        Do("click SCNotEnoughCurrencyPopUp.crossButtonPressed", "wait 0.6", "tap 60 50");
        Assert.Equal(1, Decorations().Count);

        DragOut(0, 46, 35);
        string screen = Do("screen");
        Assert.Contains("messageLbl_: You need\\nmore coins.", screen);
        Assert.Contains("item1_countLabel: x 10", screen);
        Do("click SCResourceNeedPopUpLayer.purchaseButtonPressed");
        Assert.NotNull(At(Decorations(), "1_2_1", 44, 33));
        Assert.Equal(0, (int)LastSave()["user"]["coins"]);
        Assert.Equal(0, (int)LastSave()["user"]["bucks"]);
    }
}
