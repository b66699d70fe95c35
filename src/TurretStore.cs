/*
 * Runs the turret upgrade shop scene: it places one preview model per turret type, makes a
 * selection button for each turret the player owns, and shows the chosen turret at a chosen level
 * with its stats and purchase state. Selecting pans the camera to that turret's preview, swaps its
 * mesh and stats to the level, and sets the purchase label and button from the player's purchased
 * level. Buying deducts a flat cost, unlocks the next level and reselects to refresh the view.
 * Start must run before any selection, since it finds the UI objects the selection code uses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class TurretStore : MonoBehaviour
{
    public Button nextLevel;
    public Button prevLevel;
    private int selectedTurret;
    private TurretComponent selectedTurretComp;
    private GameObject turretInfoPanel;
    private Text turretInfoTitle;
    private GameObject detailsList;
    private Button purchaseButton;
    private Text purchaseCost;
    private Dictionary<int, Button> turretButtons = new Dictionary<int, Button>();
    private Vector3 cameraDestination;
    private bool cameraAnimationIsRunning;
    float speed = 30f;
    public void Awake()
    {
        // Defaults the selection to the first turret in the purchased-levels dictionary; Start
        // then selects it.
        selectedTurret = Constant.GetProgress().GetTurretLevelsPurchased().Keys.First();
    }
    public void Start()
    {
        Map map = Constant.GetMap();
        map.LoadMap(0,0);
        _BuildScene();
        turretInfoPanel = GameObject.Find("TurretInfoPanel");
        detailsList = turretInfoPanel.transform.Find("DetailsList").gameObject;
        turretInfoTitle = turretInfoPanel.transform.Find("TitleRibben").transform.Find("TitleText").GetComponent<Text>();
        purchaseButton = GameObject.Find("PurchaseButton").gameObject.GetComponent<Button>();
        purchaseCost = purchaseButton.transform.Find("PurchaseCost").gameObject.GetComponent<Text>();
        // Clears any existing children so only the generated buttons remain under this object.
        Constant.DeleteChildren(this.transform);
        foreach(KeyValuePair<int,int> unlocked in Constant.GetProgress().GetTurretLevelsPurchased())
        {
            int turretCode = unlocked.Key;
            GameObject button = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/TurretUnlockButton"));
            button.transform.SetParent(this.transform,false);
            button.transform.localScale = new Vector3(1,1,1);
            button.transform.Find("TurretName").gameObject.GetComponent<Text>().text = Constant.TURRET_PROPERTIES[turretCode].name;
            button.transform.Find("TurretImage").gameObject.GetComponent<Image>().sprite = Constant.GetSprite(Constant.TURRET_PROPERTIES[turretCode].spritePath);
            Button buttonComp = button.GetComponent<Button>();
            turretButtons.Add(turretCode,buttonComp);
            // turretCode is declared inside the loop, so each listener captures its own turret
            // code.
            buttonComp.onClick.AddListener(()=>{
                __Select(turretCode);
            });
        }
        __Select(selectedTurret);
    }
    private void _BuildScene()
    {
        // Each turret type takes the next placeholder in found order, so the scene needs at least
        // as many TurretComponent placeholders as turret types, or First throws.
        List<TurretComponent> spawnPreviewLocations = FindObjectsOfType<TurretComponent>().ToList();
        foreach(KeyValuePair<int,Turret> turret in Constant.TURRET_PROPERTIES)
        {
            TurretComponent location = spawnPreviewLocations.First();
            spawnPreviewLocations.Remove(location);
            GameObject turretObject = (GameObject)Instantiate(Constant.GetObject(turret.Value.prefabPath));
            turretObject.transform.position = location.transform.position;
            Destroy(location.gameObject);
            // The placeholder is destroyed after its position is copied, and the preview is turned
            // 180 degrees about Y.
            turretObject.transform.rotation = Quaternion.Euler(0,180,0);
        }
    }
    private float _GetUpgradeCost(TurretComponent turret)
    {
        // 100 money to upgrade a turret (for demonstartion turpose - prob not balanced)
        return 100f;
    }
    public void __NextLevel()
    {
        // Steps the shown level from the preview's current level; toggleNavLevelButtons disables
        // this button when the next level has no upgrade mesh.
        _Select(selectedTurret,selectedTurretComp.stats.currentLevel + 1);
    }
    public void __PrevLevel()
    {
        _Select(selectedTurret,selectedTurretComp.stats.currentLevel - 1);
    }
    public void __Select(int turretCode)
    {
        // Shows the next unpurchased level when it is below maxLevels, else the purchased level:
        // purchased 2 with maxLevels 5 shows 3, and purchased 4 shows 4.
        bool canUpgrade = (Constant.GetProgress().GetTurretLevelsPurchased()[turretCode] + 1) < Constant.TURRET_PROPERTIES[turretCode].maxLevels;
        int level = Constant.GetProgress().GetTurretLevelsPurchased()[turretCode] + (canUpgrade ? 1 : 0);
        _Select(turretCode,level);
    }
    private void _Select(int turretCode, int turretLevel)
    {
        selectedTurret = turretCode;
        selectedTurretComp = _GetTurretByCode(selectedTurret).GetComponent<TurretComponent>();
        _MoveCameraToSelectedTurret();
        foreach(KeyValuePair<int,Button> button in turretButtons)
        {
            // All buttons are re-enabled, then the selected turret's button is disabled below to
            // mark the selection.
            button.Value.interactable = true;
        }
        bool canUpgrade = (Constant.GetProgress().GetTurretLevelsPurchased()[selectedTurret] + 1) < Constant.TURRET_PROPERTIES[turretCode].maxLevels;
        // With purchased level 2, level 3 is purchasable, level 2 or below is already unlocked,
        // and level 4 or above is locked out until 3 is bought.
        bool lockedOut = ((turretLevel - 1) > Constant.GetProgress().GetTurretLevelsPurchased()[selectedTurret]);
        bool alreadyUnlocked = Constant.GetProgress().GetTurretLevelsPurchased()[selectedTurret] >= turretLevel;
        turretButtons[turretCode].interactable = false;
        _DisplayTurretDetails(selectedTurretComp,turretLevel);
        if(canUpgrade && !alreadyUnlocked && !lockedOut)
        {
            purchaseCost.text = "Purchase $" + string.Format("{0:n}", _GetUpgradeCost(selectedTurretComp));
        }
        else if(canUpgrade && alreadyUnlocked)
        {
            purchaseCost.text = "Already Unlocked";
        }
        else if(canUpgrade && lockedOut)
        {
            purchaseCost.text = "Unlock level " + (turretLevel - 1) + " first";
        }
        else
        {
            // Once no further level can be bought, every shown level reads Fully Upgraded.
            purchaseCost.text = "Fully Upgraded";
        }
        // Buying is enabled only for the exact next level, and only when money covers the flat
        // cost.
        purchaseButton.interactable = ((Constant.GetProgress().money >= _GetUpgradeCost(selectedTurretComp)) && canUpgrade && !lockedOut && !alreadyUnlocked);
        toggleNavLevelButtons(turretLevel);
    }
    public void Purchase()
    {
        // Purchase does no checks of its own; the button state set in _Select gates money and
        // level, and reselecting refreshes labels and buttons.
        Constant.RemoveMoney(_GetUpgradeCost(selectedTurretComp));
        Constant.UnlockTurret(selectedTurret,Constant.GetProgress().GetTurretLevelsPurchased()[selectedTurret] + 1);
        __Select(selectedTurret);
    }
    private void toggleNavLevelButtons(int level)
    {
         // A neighbouring level can be browsed only if the turret defines an upgrade mesh for it.
         if(Constant.TURRET_PROPERTIES[selectedTurret].upgradeMeshes.ContainsKey(level + 1))
         {
             nextLevel.interactable = true;
         }
         else
         {
             nextLevel.interactable = false;
         }
         if(Constant.TURRET_PROPERTIES[selectedTurret].upgradeMeshes.ContainsKey(level - 1))
         {
             prevLevel.interactable = true;
         }
         else
         {
             prevLevel.interactable = false;
         }
    }
    private void _DisplayTurretDetails(TurretComponent turret,int level)
    {
        _ClearDetailsList();
        turretInfoTitle.text = Constant.TURRET_PROPERTIES[selectedTurret].name + " Level " + level;
        // Swaps the preview's mesh and stats to a Turret built for this level, so the listed
        // details match the level shown.
        turret.SwapTurretBody(level);
        Turret turretState = new Turret(selectedTurret,level);
        turret.SwapStats(turretState);
        _ShowDetail(turret.GetDetails());
    }
    private void _ShowDetail(List<Detail> details)
    {
        foreach(Detail detail in details)
        {
            GameObject detailObject = detail.Generate();
            // Set parent transform of game object
            detailObject.transform.SetParent(turretInfoPanel.transform.Find("DetailsList").transform,false);
            // Each detail row is followed by its own border.
            GameObject border = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/DetailsList/DetailBorder"));
            border.transform.SetParent(turretInfoPanel.transform.Find("DetailsList").transform,false);
        }
    }
    private void _ClearDetailsList()
    {
        foreach(Transform child in detailsList.transform)
        {
            Destroy(child.gameObject);
        }
    }
    private GameObject _GetTurretByCode(int turretCode)
    {
        // Linear scan over scene components; returns null if no preview matches the code.
        foreach(TurretComponent turretComp in FindObjectsOfType<TurretComponent>())
        {
            if(turretComp.turretCode == turretCode)
            {
                return turretComp.gameObject;
            }
        }
        return null;
    }
    public void Update()
    {
    }
    private void _MoveCameraToSelectedTurret()
    {
        GameObject turret = _GetTurretByCode(selectedTurret);
        if(turret == null)
        {
            Debug.LogError("_GetTurretByCode failed to find turret with code " + selectedTurret);
            return;
        }
        Vector3 destination = turret.transform.position;
        // Keeps the camera's height and depth, and stops 1.5 units left of the turret on X.
        destination.y = Constant.GetMainCamera().transform.position.y;
        destination.z = Constant.GetMainCamera().transform.position.z;
        destination.x -= 1.5f;
        cameraDestination = destination;
        // A running animation reads cameraDestination each frame, so a new selection redirects it
        // instead of starting a second coroutine.
        if(!cameraAnimationIsRunning)
        {
            StartCoroutine(MoveCameraAnimation());
        }
    }
    IEnumerator MoveCameraAnimation()
    {
        
        cameraAnimationIsRunning = true;
        while(Constant.GetMainCamera().transform.position != cameraDestination)
        {
            var step =  speed * Time.deltaTime; // calculate distance to move
            // Moves 30 units per second; MoveTowards lands exactly on the target once it is within
            // one step, which ends the loop.
            Constant.GetMainCamera().transform.position = Vector3.MoveTowards(Constant.GetMainCamera().transform.position, cameraDestination, step); 
            // WaitForSeconds(0) resumes on a later frame.
            yield return new WaitForSeconds(0);
        }
        cameraAnimationIsRunning = false;
    }
}
