/*
 * Drives the edit panel's upgrade and sell buttons. Start finds both buttons and their "Price"
 * Text children by name, and the setters then write dollar-prefixed amounts or toggle the upgrade
 * button, so Start must run before any setter.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditPanel : StandardPanel {
    private GameObject sell;
    private GameObject upgrade;
    private Button upgradeButton;
    private Text upgradeCost;
    private Text sellRefund;

    public void Start() {
        sell = GameObject.Find("SellButton");
        upgrade = GameObject.Find("UpgradeButton");
        upgradeButton = upgrade.GetComponent<Button>();
        upgradeCost = upgrade.transform.Find("Price").gameObject.GetComponent<Text>();
        sellRefund = sell.transform.Find("Price").gameObject.GetComponent<Text>();
    }

    public void SetUpgradeButton(bool enabled) {
        upgradeButton.interactable = enabled;

        // Disabling the upgrade also blanks its price, so a disabled button shows no cost.
        if (!enabled) {
            upgradeCost.text = string.Empty;
        }
    }

    public void SetSellRefund(float refund) {
        sellRefund.text = "$"+refund.ToString();
    }

    public void SetUpgradeCost(float cost) {
        upgradeCost.text = "$"+cost.ToString();
    }
}
