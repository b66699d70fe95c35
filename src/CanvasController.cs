/*
 * Keeps the coin label in step with the money stored in progress, plays a click before loading a
 * scene, quits the application and toggles the settings panel. Awake reads the starting amount,
 * and Update rewrites the label only when the amount has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour {

    float money;
    private Text coinsText;

    public void Awake() {
        money = Constant.GetProgress().GetMoney();
        var coinsContainer = GameObject.Find("CoinsContainer");
        if (coinsContainer != null) {
            Transform _coinsText = coinsContainer.transform.Find("CoinsText");
            if (_coinsText != null) {
                coinsText = _coinsText.GetComponent<Text>();
                coinsText.text = System.Convert.ToString(money);
            }
        }
    }

    public void LoadScene(string sceneName) {
        Constant.PlaySound(Constant.SoundPath.CLICK);
        Utility.LoadScene(sceneName);
    }

    public void __Quit() {
        Application.Quit();
    }

    public void Update() {
        // Caching the last amount avoids rewriting the text every frame; without a label found in
        // Awake, Update does nothing.
        if (coinsText == null || Constant.GetProgress().GetMoney() == money) {
            return;
        }
        money = Constant.GetProgress().GetMoney();
        coinsText.text = System.Convert.ToString(money);
    }

    /*
     * The UI panels can check for whether or not they are the active screen and use this
     * to show/hide the panel accordingly
     */
    public void ToggleSettings() {
        Transform panel = GameObject.Find("LevelSelectBackground").transform.Find("SettingsPanel");

        panel.gameObject.SetActive(!panel.gameObject.activeSelf);

        // OnOpen is called only when the toggle makes the panel visible, not when it hides it.
        if(panel.gameObject.activeSelf) {
            panel.gameObject.GetComponent<SettingsPanel>().OnOpen();
        }
    }
}
