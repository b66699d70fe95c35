/*
 * Turns left clicks on the map into a selection of a turret, a block of tiles or nothing, and
 * drives the build and edit panels, the range projector and the tile outline from that selection.
 * Update calls _GetSelected, which raycasts and stores the clicked turret, block and tiles in
 * fields; Build, Sell and __Upgrade then act on that stored state. Start must run before any
 * click, because it finds the panels and the projector and fills the build and consumable lists.
 * allTurrets is shared with the raise coroutine, which stops once its turret is removed from the
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuildingComponent : MonoBehaviour {

    /// <summary>
    /// UI marks a click that landed on an interface element; Update ignores it, so the current
    /// selection survives button presses.
    /// </summary>
    private enum Selected { Nothing, UI, Turret, Tiles };

    private Block selectedBlock;
    private TurretComponent selectedTurret;

    private GameObject buildPanelObject;
    private GameObject editPanelObject;
    private Projector rangeProjector;

    private EditPanel editPanel;
    private GameObject infoPanel;

    private GameObject cancelBuildButton;

    private GameObject turretOptionsPanel;

    /// <summary>
    /// Filled by _GetSelected from either the turret's occupied tiles or the clicked block; the
    /// cancel methods replace it with a new empty list.
    /// </summary>
    private List<Tile> selectedTiles = new List<Tile>();

    private Camera cam;

    private GameObject consumableList;

    /// <summary>
    /// Build and LoadSavedGame add to this list and Sell removes from it; _BuildTurret keeps
    /// raising a turret only while it is still listed.
    /// </summary>
    public List<TurretComponent> allTurrets = new List<TurretComponent>();

    Selected selected;
    /// <summary>
    /// Compared with selected so the build menu and grid open only on the click that enters the
    /// Tiles state.
    /// </summary>
    Selected previouslySelected;

    /// <summary>
    /// Passed to IsPointerOverGameObject so touches over UI are recognised as well as the mouse.
    /// </summary>
    int fingerID = -1;

    /// <summary>
    /// Maps each consumable id to its list item so __Consume can find and rewrite that item's count
    /// label.
    /// </summary>
    private Dictionary<int, GameObject> consumablesUI = new Dictionary<int, GameObject>();

    public void Awake() {
        fingerID = 0; // default first touch
        cam = Constant.GetMainCamera().GetComponent<Camera>();
    }

    // Use this for initialization
    public void Start () {
        rangeProjector = GameObject.Find("TurretRangeProjector").GetComponent<Projector>();

        buildPanelObject = GameObject.Find("BuildTurretPanel");
        editPanelObject = GameObject.Find("EditPanel");
        editPanel = editPanelObject.GetComponent<EditPanel>();

        infoPanel = GameObject.Find("InfoPanel");

        // Clears the build panel first, so it holds only the cancel button and the buttons
        // generated below.
        Constant.DeleteChildren(buildPanelObject.transform);

        _BuildTurretOptions();

        buildPanelObject.SetActive(false);
        editPanelObject.SetActive(false);

        // A null turret zeroes the projector size, which hides the range circle until a turret is
        // selected.
        _HandleRangeProjector(null);

        _ClearHighlight();

        _BuildConsumableList();
    }

    private void _BuildConsumableList() {
        consumableList = GameObject.Find("ConsumableList");

        Constant.DeleteChildren(consumableList.transform);

        // Builds one item per entry in CONSUMABLE_PROPERTIES; an id missing from the saved
        // consumables shows a count of 0.
        foreach(KeyValuePair<int, ConsumableTemplate> kvp in Constant.CONSUMABLE_PROPERTIES) {
            GameObject newConsumable = (GameObject)Instantiate(Constant.GetObject("Prefabs/Consumables/ConsumableItem"));

            newConsumable.transform.SetParent(consumableList.transform, false);
            newConsumable.transform.localScale = new Vector3(1f, 1f, 1f);

            newConsumable.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite = Constant.GetSprite(Constant.CONSUMABLE_PROPERTIES[kvp.Key].spritePath);
            int consumableCount = 0;
            if(Constant.GetProgress().GetConsumables().ContainsKey(kvp.Key)) {
                consumableCount = Constant.GetProgress().GetConsumables()[kvp.Key];
            }
            newConsumable.transform.Find("Count").GetComponent<UnityEngine.UI.Text>().text = System.Convert.ToString(consumableCount);

            UnityEngine.UI.Button button = newConsumable.GetComponent<UnityEngine.UI.Button>();
            // The foreach variable is fresh on each iteration, so each button's lambda keeps its
            // own consumable id.
            button.onClick.AddListener(() => __Consume(kvp.Key));

            consumablesUI.Add(kvp.Key, newConsumable);
        }
    }

    /// <summary>
    /// Uses the number shown on the item's label as the available count and returns when it is
    /// below 1. Otherwise it spawns the consumable's prefab, calls Consume, destroys the object,
    /// records the use in progress and writes back the label minus one, so a label of "3" becomes
    /// "2".
    /// </summary>
    public void __Consume(int consumableId) {
        GameObject newConsumable;
        UnityEngine.UI.Text countText;

        newConsumable = consumablesUI[consumableId];
        countText = newConsumable.transform.Find("Count").GetComponent<UnityEngine.UI.Text>();
        int count = System.Convert.ToInt32(countText.text);

        if (count < 1) {
            return;
        }
        
        var consumable = (GameObject)Instantiate(Constant.GetObject(Constant.CONSUMABLE_PROPERTIES[consumableId].prefabPath));
        consumable.GetComponent<Consumable>().Consume();
        // The spawned object only has to exist long enough for Consume to run.
        Destroy(consumable);
        Constant.GetProgress().UseConsumable(consumableId);

        count--;
        
        consumablesUI[consumableId].transform.Find("Count").GetComponent<UnityEngine.UI.Text>().text = System.Convert.ToString(count);
    }

    public Block GetSelectedBlock() {
        return selectedBlock;
    }

    public void DisableAllUI() {
        buildPanelObject.SetActive(false);
        editPanelObject.SetActive(false);
        infoPanel.SetActive(false);
    }

    // Update is called once per frame
    public void Update () {
        if(!Input.GetMouseButtonDown(0)) {
            return;
        }

        Selected selectedAction = _GetSelected();

        // Returning before selected is updated keeps UI clicks from clearing or changing the
        // selection.
        if(selectedAction == Selected.UI) {
            return;
        }

        previouslySelected = selected;
        selected = selectedAction;

        // The projector is hidden on every click, and only the Turret branch shows it again.
        _HandleRangeProjector(null);
        if (selected == Selected.Nothing) {
            _ShowMenus(false, false);
            _ShowBuildGrid(false);
            _ClearHighlight();
        } else if (selected == Selected.Tiles) {
            // Clicking a second block while already in Tiles just moves the outline, leaving the
            // menu and grid as they are.
            if(previouslySelected != selected) {
                _ShowMenus(true, false);
                _ShowBuildGrid(true);
            }
            _HighlightSelectedTiles();
        } else if(selected == Selected.Turret) {
            _HandleRangeProjector(selectedTurret);
            _ShowMenus(false, true);
            _ShowBuildGrid(false);
            _HighlightSelectedTiles();
        }
	}

    /// <summary>
    /// Turret hits are checked before tile hits, so a click through a turret onto its tiles selects
    /// the turret. As a side effect this writes selectedTurret, selectedTiles and selectedBlock; a
    /// Nothing result leaves the old values in place.
    /// </summary>
    private Selected _GetSelected() {
        if (EventSystem.current.IsPointerOverGameObject() || EventSystem.current.IsPointerOverGameObject(fingerID)) {
            return Selected.UI;
        }

        RaycastHit[] hits = _GenerateRaycast();

        TurretComponent _selectedTurret = _GetClickedTurret(hits);
        if (_selectedTurret != null) {
            selectedTurret = _selectedTurret;
            selectedTiles = _selectedTurret.getTilesOccupied();
            return Selected.Turret;
        }

        Block _selectedBlock = _GetClickedBlock(hits);

        if(_selectedBlock != null) {
            selectedTiles = _selectedBlock.tiles;
            selectedBlock = _selectedBlock;
            return Selected.Tiles;
        }

        return Selected.Nothing;
    }

    private RaycastHit[] _GenerateRaycast() {
        Ray ray = cam.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        // Only colliders within 100 units of the camera count; the lookups below take the first
        // matching hit in array order.
        return Physics.RaycastAll(ray, 100.0F);
    }

    private TurretComponent _GetClickedTurret(RaycastHit[] hits) {
        TurretComponent targetTurret = null;
        for (int i = 0; i < hits.Length; i++) {
            RaycastHit hit = hits[i];
            targetTurret = hit.collider.gameObject.GetComponent<TurretComponent>();
            if (targetTurret != null) {
                return targetTurret;
            }
        }
        return null;
    }

    private Block _GetClickedBlock(RaycastHit[] hits) {
        TileComponent targetTile = null;
        Block block = null;
        for (int i = 0; i < hits.Length; i++) {
            RaycastHit hit = hits[i];
            targetTile = hit.transform.gameObject.GetComponent<TileComponent>();
            if (targetTile != null) {
                // The block is looked up by the world hit point; a tile hit that maps to no block
                // moves on to the next hit.
                block = Constant.GetMap().GetBlock(hit.point);
                if (block != null) {
                    return block;
                }
            }
        }
        return null;
    }

    private void _ShowMenus(bool showBuild, bool showEdit) {
        buildPanelObject.SetActive(showBuild);

        editPanelObject.SetActive(showEdit);
        if(showEdit) {
            // Places the edit panel at the screen position of the selected tiles' center, so
            // selectedTiles must already belong to the turret.
            editPanelObject.transform.position = Constant.GetMainCamera().WorldToScreenPoint(Constant.GetMap().GetBlockCenter(selectedTiles));

            // The edit branch reads selectedTurret, so it needs a turret to be selected whenever
            // showEdit is true.
            editPanel.SetSellRefund(selectedTurret.GetSellRefundAmount());
            
            if(selectedTurret.CanUpgrade()) {
                editPanel.SetUpgradeButton(true);
                editPanel.SetUpgradeCost(selectedTurret.GetUpgradeCost());
            } else {
                editPanel.SetUpgradeButton(false);
            }
        }
    }

    private bool _TilesAreSelected() {
        return selectedTiles != null && selectedTiles.Count > 0;
    }

    /// <summary>
    /// Returns false when nothing is selected and true as soon as one non-null tile is occupied.
    /// </summary>
    private bool _TilesContainObstacle() {
        if(!_TilesAreSelected()) {
            return false;
        }

        foreach(Tile tile in selectedTiles) {
            if(tile != null && tile.IsOccupied()) {
                return true;
            }
        }

        return false;
    }

    public TurretComponent GetSelectedTurret() {
        return selectedTurret;
    }

    /// <summary>
    /// The parameter shadows the field of the same name. For a turret, the projector moves over it
    /// at height 2 and its size is set to the turret's range, so a range of 3 gives an orthographic
    /// size of 3.
    /// </summary>
    private void _HandleRangeProjector(TurretComponent selectedTurret) {
        if (selectedTurret == null) {
            rangeProjector.orthographicSize = 0f;
            return;
        }

        Vector3 projectorPos = selectedTurret.transform.position;
        projectorPos.y = 2f;
        rangeProjector.transform.position = projectorPos;
        rangeProjector.orthographicSize = selectedTurret.GetRange();
    }

    /// <summary>
    /// Unlike __CancelBuild, this clears the tiles and hides the panels but leaves selected and the
    /// outline unchanged.
    /// </summary>
    public void CancelBuild() {
        selectedTiles = new List<Tile>();
        buildPanelObject.SetActive(false);
        editPanelObject.SetActive(false);
    }

    private void _BuildTurretOptions() {
        // Get value-ordered turrets, then from the unlocked we filter the list down so we can use it for the panel UI
        var sortedTurrets = from entry in Constant.TURRET_PROPERTIES orderby entry.Value.cost ascending select entry;
        // Only turrets whose codes appear in the cached selection get a button; the cancel button
        // is added first, ahead of them.
        List<int> selectedTurrets = Constant.GetProgress().GetCachedSelectedTurrets().Values.ToList();


        cancelBuildButton = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/CancelBuild"));
        cancelBuildButton.transform.SetParent(buildPanelObject.transform, false);
        cancelBuildButton.transform.localScale = new Vector3(1f, 1f, 1f);

        Button closeButton = cancelBuildButton.GetComponent<Button>();
        closeButton.onClick.AddListener(() => __CancelBuild());

        foreach (KeyValuePair<int, Turret> kvp in sortedTurrets) {

            if(!selectedTurrets.Contains(kvp.Key)) {
                continue;
            }

            GameObject turretBuildBtn = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/TurretBuildOption"));

            turretBuildBtn.name = Constant.TURRET_PROPERTIES[kvp.Key].name;

            turretBuildBtn.transform.SetParent(buildPanelObject.transform, false);
            turretBuildBtn.transform.localScale = new Vector3(1f, 1f, 1f);

            Image img = turretBuildBtn.transform.Find("TurretImage").gameObject.GetComponent<Image>();
            string spritePath;

            // Indexing requires every listed turret to have a purchased-level entry. Levels 0 and
            // 1 use the base sprite; level 3, for example, uses upgrades[3].spritePath.
            int levelPurchased = Constant.GetProgress().GetTurretLevelsPurchased()[kvp.Key];

            if (levelPurchased <= 1) {
                spritePath = kvp.Value.spritePath;
            } else {
                spritePath = kvp.Value.upgrades[levelPurchased].spritePath;
            }

            img.sprite = Constant.GetSprite(spritePath);
            img.preserveAspect = true;

            turretBuildBtn.transform.Find("TurretCost").gameObject.GetComponent<Text>().text = "$" + kvp.Value.cost;

            Button button = turretBuildBtn.GetComponent<Button>();
            button.onClick.AddListener(() => Build(kvp.Key));
        }
    }

    /// <summary>
    /// Same reset as __CancelBuild, plus hiding the range projector.
    /// </summary>
    public void __CancelUpgrade() {
        _ShowBuildGrid(false);
        _ShowMenus(false, false);
        _ClearHighlight();
        selectedTiles = new List<Tile>();
        selected = Selected.Nothing;
        _HandleRangeProjector(null);
    }

    public void __CancelBuild() {
        _ShowBuildGrid(false);
        _ClearHighlight();
        selectedTiles = new List<Tile>();
        _ShowMenus(false, false);
        selected = Selected.Nothing;
    }

    /// <summary>
    /// Checks run in order: every tile walkable and buildable, at least four tiles, enough money,
    /// and a path that stays valid. Only then is the cost taken and the turret spawned, the tiles
    /// occupied, the block taken off the map and the pending path activated. The state then
    /// switches to Turret, as if the new turret had been clicked. Three tiles, for example, return
    /// silently without an alert.
    /// </summary>
    public void Build(int turretCode) {
        foreach (Tile tile in selectedTiles) {
            if (!tile.IsWalkable() || !tile.IsBuildable()) {
                Constant.GetAlert().Set("Invalid Turret Placement");
                return;
            }
        }

        if (selectedTiles == null || selectedTiles.Count < 4) {
            return;
        }

        if(!Constant.GetGameManager().CanPurchase(Constant.TURRET_PROPERTIES[turretCode].cost)) {
            Constant.GetAlert().Set("Insufficient Funds!");
            Constant.PlaySound(Constant.SoundPath.INSUFFICIENT_FUNDS);
            return;
        }

        // This runs before Purchase, so money is spent only when the path manager accepts the
        // placement.
        if (!Constant.GetPathManager().IsValidTurretPlacement(selectedTiles)) {
            Constant.GetAlert().Set("Invalid Turret Placement");
            return;
        }
        Constant.GetGameManager().Purchase(Constant.TURRET_PROPERTIES[turretCode].cost);
        Constant.PlaySound(Constant.SoundPath.BUILD_TURRET);
        
        Vector3 turretPosition = Constant.GetMap().GetBlockCenter(selectedTiles);
        // Spawned 0.5 below the block center so _BuildTurret can raise it; from y 0 it goes 0.2,
        // 0.4 and then clamps at 0.5.
        turretPosition.y -= 0.5f;

        GameObject turretObject = (GameObject)Instantiate(Constant.GetObject(Constant.TURRET_PROPERTIES[turretCode].prefabPath), turretPosition, Quaternion.Euler(0f, 180f, 0f));
        TurretComponent turret = turretObject.GetComponent<TurretComponent>();
        turret.turretCode = turretCode;

        allTurrets.Add(turret);

        foreach (Tile tile in selectedTiles) {
            tile.Occupy(turretObject);
        }

        turret.SetOccupiedBlock(selectedBlock);
        // Removing the block stops it being selected as free tiles again; Sell puts it back with
        // RestoreBlock.
        Constant.GetMap().RemoveBlock(selectedBlock);
        selectedTurret = turret;
        Constant.GetPathManager().ActivatePendingPath();

        _HandleRangeProjector(selectedTurret);
        _ShowMenus(false, true);
        _ShowBuildGrid(false);
        _HighlightSelectedTiles();
        selected = Selected.Turret;

        StartCoroutine(_BuildTurret(turretObject));
    }

    /// <summary>
    /// Refunds the turret's sell amount, restores its block, releases its tiles and drops it from
    /// allTurrets before starting the sink animation. The path is then recalculated with the freed
    /// tiles. The selected state and selectedTurret are not reset here.
    /// </summary>
    public void Sell() {
        TurretComponent turret = GetSelectedTurret();

        if(turret == null) {
            return;
        }

        // Sell
        float sellRefund = turret.GetSellRefundAmount();
        Constant.GetGameManager().AddMoney(sellRefund);
        Constant.GetGameManager().MoneyAddedAnimation(turret.transform.position, sellRefund);

        // Remove tiles
        List<Tile> tilesOccupied = turret.getTilesOccupied();
        Constant.GetMap().RestoreBlock(turret.GetOccupiedBlock());

        foreach (Tile tile in tilesOccupied) {
            tile.Release();
        }

        // Removing the turret before the sink starts makes any still-running _BuildTurret loop
        // stop, so the two animations do not fight over the height.
        allTurrets.Remove(turret);
        StartCoroutine(_SellTurret(turret.gameObject));

        _HandleRangeProjector(null);
        _ShowMenus(false, false);
        _ClearHighlight();

        // The cache is cleared before CalculatePath so the new path is calculated with the
        // released tiles.
        Constant.GetPathManager().ClearCache();
        Constant.GetPathManager().CalculatePath();
    }

    private IEnumerator _BuildTurret(GameObject turret) {
        // Building raise
        float moveSpeed = 0.2f;
        float waitTime = 0.05f;

        while (turret.transform.position.y < 0.5f && allTurrets.Contains(turret.GetComponent<TurretComponent>())) {
            Vector3 pos = turret.transform.position;
            pos.y += moveSpeed;
            if (pos.y > 0.5f) {
                pos.y = 0.5f;
            }
            turret.transform.position = pos;

            // WaitForSecondsRealtime ignores Time.timeScale, so the raise still runs while the
            // game is paused or sped up.
            yield return new WaitForSecondsRealtime(waitTime);
        }
    }

    private IEnumerator _SellTurret(GameObject turret) {
        // Selling lower
        float moveSpeed = 0.2f;
        float waitTime = 0.05f;
        float height = -0.5f;

        // No clamp is applied: starting from 0.5, it takes about five 0.2 steps to reach -0.5
        // before the object is destroyed.
        while (turret.transform.position.y > height) {
            Vector3 pos = turret.transform.position;
            pos.y -= moveSpeed;
            turret.transform.position = pos;

            yield return new WaitForSecondsRealtime(waitTime);
        }

        Destroy(turret);
    }

    /// <summary>
    /// Here Purchase both checks and deducts the money and returns false when it is short. After
    /// upgrading, the projector and edit panel are refreshed so they show the new range, refund and
    /// cost.
    /// </summary>
    public void __Upgrade() {
        TurretComponent turret = GetSelectedTurret();

        if (turret == null || !turret.CanUpgrade()) {
            return;
        }

        if(!Constant.GetGameManager().Purchase(turret.GetUpgradeCost())) {
            Constant.GetAlert().Set("Insufficient Funds!");
            Constant.PlaySound(Constant.SoundPath.INSUFFICIENT_FUNDS);
            return;
        }
        Constant.PlaySound(Constant.SoundPath.UPGRADE);
        turret.Upgrade();
        _HandleRangeProjector(turret);
        _ShowMenus(false, true);
    }

    private void _ShowBuildGrid(bool show) {

        // Turns the highlight on or off for every tile on the map, not only the selected ones.
        Constant.GetMap().ForeachTile((Tile t) => {
            t.Highlight(show);
        });
    }

    private void _HighlightSelectedTiles() {
        _ClearHighlight();

        // Highlight reads tiles.First(), which throws on an empty list, so this guard must stay
        // ahead of the call.
        if (selectedTiles.Count == 0) {
            return;
        }

        Highlight(selectedTiles);
    }

    private void _ClearHighlight() {
        LineRenderer lineRenderer = Constant.GetGameManager().GetComponent<LineRenderer>();
        // With zero positions the game manager's LineRenderer draws nothing.
        lineRenderer.positionCount = 0;
    }

    /// <summary>
    /// Draws the bounding rectangle of the tiles: the extreme x and z positions padded by 0.25 on
    /// each side, at height 0.56. Tiles at x 0 and 0.5 and z 0 and 0.5 give corners from -0.25 to
    /// 0.75 on both axes. The first tile seeds the extremes, so it must not be null; later null
    /// tiles are skipped.
    /// </summary>
    public void Highlight(List<Tile> tiles) {

        LineRenderer lineRenderer = Constant.GetGameManager().GetComponent<LineRenderer>();
        lineRenderer.positionCount = 4;

        Vector3[] verts = new Vector3[4];
        Vector3 offset = new Vector3(0.25f, 0f, 0.25f);

        Vector3 left = tiles.First().GetWorldPosition();
        Vector3 right = tiles.First().GetWorldPosition();
        Vector3 bottom = tiles.First().GetWorldPosition();
        Vector3 top = tiles.First().GetWorldPosition();

        foreach (Tile tile in tiles) {
            if (tile == null) {
                continue;
            }
            left = tile.GetWorldPositionX() < left.x ? tile.GetWorldPosition() : left;
            right = tile.GetWorldPositionX() > right.x ? tile.GetWorldPosition() : right;
            bottom = tile.GetWorldPositionZ() < bottom.z ? tile.GetWorldPosition() : bottom;
            top = tile.GetWorldPositionZ() > top.z ? tile.GetWorldPosition() : top;
        }

        left -= offset;
        right += offset;
        bottom -= offset;
        top += offset;

        verts[0] = new Vector3(left.x, 0.56f, bottom.z);
        verts[1] = new Vector3(right.x, 0.56f, bottom.z);
        verts[2] = new Vector3(right.x, 0.56f, top.z);
        verts[3] = new Vector3(left.x, 0.56f, top.z);

        lineRenderer.SetPositions(verts);
    }

    public void ForeachTurret(System.Action<TurretComponent> callback) {
        foreach(TurretComponent turret in allTurrets) {
            // Skips null entries, including destroyed Unity objects, which compare equal to null.
            if(turret != null) {
                callback(turret);
            }
        }
    }

    /// <summary>
    /// Rebuilds saved turrets without charging for them, without the raise animation and without
    /// activating a path. Each one is spawned at its block's center, occupies the block's tiles and
    /// removes the block from the map, just as Build does.
    /// </summary>
    public void LoadSavedGame(SavedGame savedGame) {
        foreach(TurretState turretState in savedGame.turrets) {
            Block block = Constant.GetMap().GetBlock(turretState.location.ConvertToVector());

            GameObject turretObject = (GameObject)Instantiate(Constant.GetObject(Constant.TURRET_PROPERTIES[turretState.turretCode].prefabPath), Constant.GetMap().GetBlockCenter(block.tiles), Quaternion.Euler(0f, 180f, 0f));
            TurretComponent turret = turretObject.GetComponent<TurretComponent>();
            turret.turretCode = turretState.turretCode;

            allTurrets.Add(turret);

            foreach (Tile tile in block.tiles) {
                tile.Occupy(turretObject);
            }

            turret.SetOccupiedBlock(block);
            Constant.GetMap().RemoveBlock(block);

            // Depends on Upgrade raising currentLevel: a saved level 3 on a turret at level 1
            // takes two calls.
            while(turretState.levelUpgraded > turret.stats.currentLevel) {
                turret.Upgrade(false);
            }
        }
    }
}
