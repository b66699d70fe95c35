// UI prefabs: list items, buttons, details rows, popups and the tutorial arrow, with the child
// names the scripts find ("DetialValue" and "Avalible" spelt as the scripts spell them).
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        static void _RegisterUI()
        {
            GameObject levelButton = NewPrefab("Prefabs/UI/MainMenuLevelButton");
            Add<Button>(levelButton);
            TextChild(levelButton, "LevelNumber");
            Text locked = TextChild(levelButton, "Locked");
            locked.text = "Locked";
            locked.enabled = false;
            for (int i = 1; i <= 3; i++)
            {
                ImageChild(levelButton, "Star" + i).enabled = false;
            }

            GameObject waveInfoItem = NewPrefab("Prefabs/UI/Info/WaveInfoItem");
            Add<Button>(waveInfoItem);
            ImageChild(waveInfoItem, "WaveInfoItemSprite");
            TextChild(waveInfoItem, "WaveInfoItemCount");

            Add<Button>(NewPrefab("Prefabs/UI/CancelBuild"));

            GameObject buildOption = NewPrefab("Prefabs/UI/TurretBuildOption");
            Add<Button>(buildOption);
            ImageChild(buildOption, "TurretImage");
            TextChild(buildOption, "TurretCost");

            GameObject consumableItem = NewPrefab("Prefabs/Consumables/ConsumableItem");
            Add<Button>(consumableItem);
            ImageChild(consumableItem, "Icon");
            TextChild(consumableItem, "Count");

            GameObject consumablePurchase = NewPrefab("Prefabs/Consumables/ConsumableItemPurchase");
            ImageChild(consumablePurchase, "Icon");
            TextChild(consumablePurchase, "Count");
            GameObject priceContainer = Child(consumablePurchase, "PriceContainer");
            Add<Button>(priceContainer);
            TextChild(priceContainer, "Price");

            _RegisterChooseTurretsUI();
            _RegisterDetailsUI();

            foreach (string path in new[] { "Prefabs/UI/Popups/PopupUnlockTurret", "Prefabs/UI/Popups/PurchasedPopup" })
            {
                GameObject popup = NewPrefab(path);
                TextChild(popup, "Heading");
                ImageChild(Child(popup, "Content"), "FeaturedImage");
                Add<Popup>(popup);
            }

            Add<Image>(NewPrefab("Prefabs/UI/Star"));
            Add<Text>(NewPrefab("Prefabs/UI/MoneyAdded"));

            GameObject stunned = NewPrefab("Prefabs/UI/Stunned");
            Add<RectTransform>(stunned);
            Add<Image>(stunned);

            GameObject arrow = NewPrefab("Prefabs/UI/Tutorial/Arrow");
            Add<RectTransform>(arrow);
            Add<Text>(arrow).text = "\u2192";
            Add<TutorialArrow>(arrow);

            GameObject unlockButton = NewPrefab("Prefabs/UI/TurretUnlockButton");
            Add<Button>(unlockButton);
            TextChild(unlockButton, "TurretName");
            ImageChild(unlockButton, "TurretImage");

            _RegisterWaveToolUI();
        }

        static void _RegisterChooseTurretsUI()
        {
            GameObject slot = NewPrefab("Prefabs/UI/ChooseTurrets/Slot");
            Add<Button>(slot);
            ImageChild(slot, "Image");
            TextChild(Child(slot, "LevelBackground"), "LevelNumber");

            Add<Button>(NewPrefab("Prefabs/UI/ChooseTurrets/SlotLocked"));

            foreach (string path in new[] { "Prefabs/UI/ChooseTurrets/AvailableTurret", "Prefabs/UI/ChooseTurrets/LockedTurret" })
            {
                GameObject turret = NewPrefab(path);
                Add<Button>(turret);
                GameObject container = Child(turret, "Container");
                ImageChild(Child(container, "ImageContainer"), "Image");
                GameObject textContainer = Child(container, "TextContainer");
                TextChild(textContainer, "Title");
                TextChild(textContainer, "Desc");
            }
        }

        static void _RegisterDetailsUI()
        {
            foreach (string path in new[] { "Prefabs/UI/DetailsList/DetailText", "Prefabs/UI/DetailsList/DetailLongText" })
            {
                GameObject detail = NewPrefab(path);
                TextChild(detail, "DetailLabel");
                TextChild(detail, "DetialValue");
            }

            GameObject checkBox = NewPrefab("Prefabs/UI/DetailsList/DetailCheckBox");
            TextChild(checkBox, "DetailLabel");
            Add<Toggle>(Child(checkBox, "DetialValue")).isOn = false;

            GameObject slider = NewPrefab("Prefabs/UI/DetailsList/DetailSlider");
            TextChild(slider, "DetailLabel");
            Add<Slider>(Child(slider, "DetialValue"));

            Add<Text>(NewPrefab("Prefabs/UI/DetailsList/HorizontalSeperator"));

            Child(NewPrefab("Prefabs/UI/DetailsList/DetailMultiple"), "Content");

            Add<Image>(NewPrefab("Prefabs/UI/DetailsList/DetailBorder"));
        }

        static void _RegisterWaveToolUI()
        {
            GameObject unitToggle = NewPrefab("Prefabs/UI/WaveTool/UnitToggle");
            ImageChild(unitToggle, "Image");
            GameObject toggle = Child(unitToggle, "Toggle");
            Add<Toggle>(toggle).isOn = true;
            TextChild(toggle, "Label");

            GameObject waveItem = NewPrefab("Prefabs/UI/WaveTool/WaveItem");
            TextChild(waveItem, "WaveNumber");
            Child(waveItem, "Content");
            TextChild(waveItem, "BuffRate");

            GameObject subWaveItem = NewPrefab("Prefabs/UI/WaveTool/SubWaveItem");
            ImageChild(subWaveItem, "WaveInfoItemSprite");
            Add<InputField>(Child(subWaveItem, "WaveInfoItemCount"));
        }
    }
}
