/*
 * Drives the coin store and the turret store through UI clicks. It then checks the coins shown,
 * the money held in memory and what SaveLoad writes to disk. The coin test makes an unapproved
 * purchase, then calls UnityPurchasing.ApproveForTest and reboots. The turret tests check the
 * price, the state and the wording of PurchaseButton as the shown turret level changes.
 */
using Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
    // Approval cannot be undone in the process, so the unpaid purchase comes first in this one test.
    [Fact]
    public void CoinPurchaseFailsUnpaidAndAddsCoinsWithAPopupWhenApproved()
    {
        Run("click StoreButton");
        Run("click Purchase1");
        // Without approval the purchase changes nothing: no coins, no saved money and no Popup.
        Assert.Contains("CoinsText: 0", Run("show"));
        Assert.Equal(0, Constant.GetProgress().GetMoney());
        Assert.Null(Object.FindObjectOfType<Popup>());

        UnityPurchasing.ApproveForTest();
        // A fresh Setup and Boot after approval, so the approved purchase runs through a newly
        // initialized store.
        GameHost.Setup(dataDir);
        GameHost.Boot();
        Run("click StoreButton");
        Run("click Purchase2");
        string store = Run("show");
        Assert.Contains("Heading: 1000 Coins Purchased!", store);
        Assert.Contains("CoinsText: 1000", store);
        // The coins also reach the save file, not only the in-memory progress.
        Assert.Equal(1000, SaveLoad.Load().GetMoney());
    }

    [Fact]
    public void TurretStoreUnlocksTheNextLevelForItsPrice()
    {
        Constant.AddMoney(150);
        Run("click TurretStoreButton");
        Run("click TurretButtons/2");
        // The chosen turret offers level 2 for $100. With 150 coins the purchase leaves 150 - 100
        // = 50.
        Assert.Contains("[PurchaseButton] Purchase $100.00\n", Run("show"));
        Run("click PurchaseButton");
        Assert.Equal(50, Constant.GetProgress().GetMoney());
        // Reading back from disk shows that the purchase was saved as level 2 for the crossbow.
        Assert.Equal(2, SaveLoad.Load().GetTurretLevelsPurchased()[Constant.TURRET_CROSSBOW]);
        string store = Run("show");
        // After the purchase the same button is still shown at $100 but marked off.
        Assert.Contains("[PurchaseButton] Purchase $100.00 (off)", store);
        Assert.Contains("CoinsText: 50", store);
    }

    [Fact]
    public void TurretStoreOffersOnlyTheNextLevelOfATurret()
    {
        Constant.AddMoney(1000);
        Run("click TurretStoreButton");
        // The turret selected when the store opens reports Fully Upgraded, with the button off.
        Assert.Contains("[PurchaseButton] Fully Upgraded (off)", Run("show"));
        Run("click TurretButtons/2");
        // From the offered level 2, NextLevel shows level 3, which cannot be bought until level 2
        // is.
        Run("click NextLevel");
        Assert.Contains("[PurchaseButton] Unlock level 2 first (off)", Run("show"));
        Run("click PrevLevel");
        Run("click PrevLevel");
        Assert.Contains("[PurchaseButton] Already Unlocked (off)", Run("show"));
    }
}
