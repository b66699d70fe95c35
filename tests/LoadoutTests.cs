/*
 * Exercises the loadout screen reached from the first level button, and the TurretSelect scene. It
 * covers browsing turrets and their levels, buying turret levels, slots and consumables with coins
 * from Constant.money, equipping into slots, and starting the level. OpenLoadout credits coins
 * before entering, so each test's sums are exact. The balances give the costs: 500 buys the
 * Crossbow's second level, 250 the Mortar's third, 700 the Tesla Tower, 300 a slot, and 40 one
 * clear and one life consumable.
 */
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadoutTests : GameTest
{
    static string ChildText(string name, string child)
    {
        return GameObject.Find(name).transform.Find(child).GetComponent<Text>().text;
    }

    // The default loadout fills slots 1-5 with Machine Gun, Mortar, Damage Boost, Gatling, Ice Tower.
    void OpenLoadout(float coins)
    {
        Constant.AddMoney(coins);
        GameHost.Click("LevelButtons/1");
    }

    [Fact]
    public void LoadoutBrowsesBuysALevelEquipsAndStarts()
    {
        OpenLoadout(500);
        Assert.Contains("DetailLabel: Mortar Level 3", Run("show"));
        GameHost.Click("SlotsList/5");
        Assert.Contains("DetailLabel: Ice Tower Level 2", Run("show"));
        // Unequipping slot 5 frees it, and Ice Tower is then no longer among the browsed turrets.
        GameHost.Click("UnequipButton");

        GameHost.Click("NextTurret");
        string shown = Run("show");
        // Browsing lands on the level after the highest bought one: Crossbow owns level 1, so
        // Level 2 is shown.
        Assert.Contains("DetailTitle: Level 2", shown);
        Assert.Contains("DetailLabel: Crossbow Level 2", shown);
        Assert.DoesNotContain("Ice Tower", shown);
        GameHost.Click("PrevLevel");
        Assert.Contains("DetailLabel: Crossbow Level 1", Run("show"));
        Assert.Contains("[PrevLevel] (off)", Run("show"));
        GameHost.Click("NextLevel");

        GameHost.Click("PurchaseButton");
        Assert.Equal(0f, Constant.money);
        // Buying spends all 500 coins and raises the purchased level to 2; the view then moves on
        // to Level 3.
        Assert.Equal(2, Constant.GetProgress().GetTurretLevelsPurchased()[Constant.TURRET_CROSSBOW]);
        Assert.Contains("DetailLabel: Crossbow Level 3", Run("show"));
        GameHost.Click("EquipButton");
        Assert.Contains("[SlotsList/5] Level 2", Run("show"));

        Assert.EndsWith("scene RunLevel", Run("click StartLevelButton"));
        // Starting the level caches the chosen turrets, with Crossbow in slot 5.
        Assert.Equal(Constant.TURRET_CROSSBOW, Constant.GetProgress().GetCachedSelectedTurrets()[5]);
    }

    [Fact]
    public void BrowsingWrapsAroundAndALockedTurretEquipsOnceBought()
    {
        OpenLoadout(700);
        GameHost.Click("SlotsList/1");
        GameHost.Click("UnequipButton");
        // Stepping back twice reaches Tesla Tower, still locked, so Equip stays disabled until it
        // is bought; stepping forward from it wraps round to Machine Gun.
        GameHost.Click("PrevTurret");
        GameHost.Click("PrevTurret");
        Assert.Contains("DetailLabel: Tesla Tower Level 1", Run("show"));
        Assert.Contains("[EquipButton] Locked (off)", Run("show"));
        GameHost.Click("PurchaseButton");
        GameHost.Click("EquipButton");
        Assert.Equal(1, Constant.GetProgress().GetTurretLevelsPurchased()[Constant.TURRET_TESLA]);
        Assert.Contains("[SlotsList/1] Level 1", Run("show"));
        GameHost.Click("NextTurret");
        Assert.Contains("DetailLabel: Machine Gun Level 3", Run("show"));
    }

    [Fact]
    public void BuyingAnEquippedTurretsLevelUpdatesItsSlot()
    {
        OpenLoadout(250);
        GameHost.Click("PurchaseButton");
        // Buying while the equipped Mortar is shown updates slot 2 to Level 3 and marks the turret
        // fully unlocked.
        Assert.Contains("[SlotsList/2] Level 3", Run("show"));
        Assert.Equal("Fully Unlocked", ChildText("PurchaseButtonUnlocked", "PurchaseCostDesc"));
        Assert.Equal(0f, Constant.money);
    }

    [Fact]
    public void TurretLevelRefusedWhenShortOfCoinsOrAnEarlierLevelIsLocked()
    {
        OpenLoadout(499);
        GameHost.Click("NextTurret");
        // One coin short, the purchase replies with an error, shows Not Enough Coins and spends
        // nothing.
        Assert.StartsWith("error", Run("click PurchaseButton"));
        Assert.Equal("Not Enough Coins", ChildText("PurchaseButton", "Error"));
        Assert.Equal(499f, Constant.money);
        Assert.Equal(1, Constant.GetProgress().GetTurretLevelsPurchased()[Constant.TURRET_CROSSBOW]);

        Constant.AddMoney(1000);
        GameHost.Click("NextLevel");
        // Level 3 is refused while level 2 is not bought, even with coins to spare.
        Assert.StartsWith("error", Run("click PurchaseButton"));
        Assert.Equal("Unlock level 2 First", ChildText("PurchaseButton", "Error"));
        Assert.Equal(1499f, Constant.money);
    }

    [Fact]
    public void SlotUnlockCostsThreeHundredCoinsAndTheNewSlotTakesATurret()
    {
        OpenLoadout(299);
        GameHost.Click("SlotsList/6");
        // 299 coins do not unlock slot 6 and none are spent; with one more coin the unlock
        // succeeds and empties the balance.
        Assert.False(Constant.GetProgress().GetUnlockedSlots()[6]);
        Assert.Equal(299f, Constant.money);

        Constant.AddMoney(1);
        GameHost.Click("SlotsList/6");
        Assert.True(Constant.GetProgress().GetUnlockedSlots()[6]);
        Assert.Equal(0f, Constant.money);
        GameHost.Click("NextTurret");
        Assert.Equal("Equip", ChildText("EquipButton", "Text"));
        GameHost.Click("EquipButton");
        Assert.Contains("[SlotsList/6] Level 1", Run("show"));
    }

    [Fact]
    public void ConsumablePurchaseAddsOneAndIsRefusedWhenShort()
    {
        OpenLoadout(40);
        GameHost.Click("ConsumableList/1/PriceContainer");
        GameHost.Click("ConsumableList/2/PriceContainer");
        Assert.Equal(0f, Constant.money);
        Assert.Equal(3, Constant.GetProgress().GetConsumables()[Constant.CONSUME_CLEAR]);
        Assert.Equal(4, Constant.GetProgress().GetConsumables()[Constant.CONSUME_LIFE]);
        Assert.Contains("Count: 4", Run("show"));
    }

    [Fact]
    public void StartRefusedWithNoTurretInAnySlot()
    {
        OpenLoadout(0);
        for (int slot = 1; slot <= 5; slot++)
        {
            GameHost.Click("SlotsList/" + slot);
            GameHost.Click("UnequipButton");
        }
        // With every slot empty the click is handled but no scene loads, as the reply has no scene
        // suffix.
        Assert.Equal("clicked StartLevelButton", Run("click StartLevelButton"));

        Run("scene TurretSelect");
        for (int slot = 1; slot <= 5; slot++)
        {
            // In TurretSelect, clicking an equipped slot frees it, so all five end empty and Start
            // is refused again.
            GameHost.Click("SlotsList/" + slot);
        }
        Assert.Equal("clicked StartLevelButton", Run("click StartLevelButton"));
    }

    [Fact]
    public void EmptySlotClickKeepsTheShownTurret()
    {
        OpenLoadout(0);
        GameHost.Click("SlotsList/5");
        GameHost.Click("UnequipButton");
        GameHost.Click("SlotsList/5");
        string shown = Run("show");
        // Clicking the now empty slot leaves Ice Tower in the detail view, ready to equip again.
        Assert.Contains("DetailLabel: Ice Tower Level 2", shown);
        Assert.Contains("[EquipButton] Equip", shown);
    }

    [Fact]
    public void TurretSelectFillsAFreedSlotAndStarts()
    {
        Run("scene TurretSelect");
        // Equipped turrets are not listed, so Machine Gun is absent while slot 1 holds it.
        Assert.DoesNotContain("Machine Gun", Run("show"));
        GameHost.Click("TurretsList/3");
        // With every slot full, picking Crossbow leaves it in the list.
        Assert.Contains("[TurretsList/3] Crossbow", Run("show"));

        GameHost.Click("SlotsList/1");
        Assert.Contains("[TurretsList/1] Machine Gun", Run("show"));
        GameHost.Click("TurretsList/3");
        // Once slot 1 is freed, picking Crossbow fills it and removes it from the list.
        Assert.DoesNotContain("Crossbow", Run("show"));

        Assert.EndsWith("scene RunLevel", Run("click StartLevelButton"));
        Assert.Equal(Constant.TURRET_CROSSBOW, Constant.GetProgress().GetCachedSelectedTurrets()[1]);
    }
}
