/*
 * Shows unit or turret details in a panel that is hidden and shown through its CanvasGroup.
 * SetWaveUnitDetails builds detail rows from UNIT_PROPERTIES and caches them by wave and unit
 * code. DisplayUnitInformation clears the content and generates the cached rows, and
 * DisplayTurretInformation does the same with the selected turret's details. A border prefab
 * follows each shown row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour {
    private GameObject content;
    private GameObject container;
    /// <summary>
    /// Keyed by wave number, then by unit code; each entry holds the rows to show for that unit.
    /// </summary>
    private Dictionary<int, Dictionary<int, List<Detail>>> unitWavesDetailsList;
    private CanvasGroup canvasGroup;

    public void Awake() {
        container = transform.Find("InfoPanelContainer").gameObject;
        content = container.transform.Find("InfoPanelContent").gameObject;
        canvasGroup = GetComponent<CanvasGroup>();
        unitWavesDetailsList = new Dictionary<int, Dictionary<int, List<Detail>>>();

        CloseInfoPanel();
    }

    public void CloseInfoPanel() {
        // Zero alpha only hides the panel; turning off interactable and blocksRaycasts also lets
        // clicks pass through it.
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    public void OpenInfoPanel() {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }

    public void SetWaveUnitDetails (int waveNumber, Dictionary<int, float> waveUnitTypes) {
        Dictionary<int, List<Detail>> unitsList = new Dictionary<int, List<Detail>>();

        foreach (KeyValuePair<int, float> unit in waveUnitTypes) {
            int unitCode = unit.Key;
            float healthModifier = unit.Value;
            List<Detail> unitDetails = new List<Detail>();

            unitDetails.Add(_GenerateDetail("Name", Constant.UNIT_PROPERTIES[unitCode].name, Detail.FieldTypes.Text));
            // Health is scaled by the wave's modifier before rounding; for example, base 100 with
            // modifier 1.5 shows 150.
            unitDetails.Add(_GenerateDetail("Health", Convert.ToString(Constant.RoundFloat(Constant.UNIT_PROPERTIES[unitCode].health*healthModifier)), Detail.FieldTypes.Text));
            unitDetails.Add(_GenerateDetail("Speed", Convert.ToString(Constant.UNIT_PROPERTIES[unitCode].speed), Detail.FieldTypes.Text));
            unitDetails.Add(_GenerateDetail("Desription", Constant.UNIT_PROPERTIES[unitCode].description, Detail.FieldTypes.LongText));

            // waveUnitTypes is a dictionary, so its unit codes are distinct and Add cannot meet a
            // duplicate here.
            unitsList.Add(unitCode, unitDetails);
        }

        // Setting details for a wave again replaces all of that wave's rows.
        if (!unitWavesDetailsList.ContainsKey(waveNumber)) {
            unitWavesDetailsList.Add(waveNumber, unitsList);
        } else {
            unitWavesDetailsList[waveNumber] = unitsList;
        }
    }

    public void DisplayUnitInformation(int waveNumber, int unitCode) {
        Constant.DeleteChildren(content.transform);
        OpenInfoPanel();

        // Both keys must already exist from SetWaveUnitDetails; otherwise the indexer throws
        // KeyNotFoundException.
        _ShowDetail(unitWavesDetailsList[waveNumber][unitCode]);
    }

    public void DisplayTurretInformation () {
        Constant.DeleteChildren(content.transform);
        OpenInfoPanel();

        TurretComponent turret = Constant.GetBuildingComponent().GetSelectedTurret();

        // With no selected turret the panel still opens, but its content stays empty.
        if (turret == null) {
            return;
        }

        _ShowDetail(turret.GetDetails());
    }

    private GameObject _GetSampleUnitOfType(int waveNumber, int unitCode) {
        GameObject[] units = GameObject.FindGameObjectsWithTag(Constant.ENEMY_TAG);

        foreach (GameObject unit in units) {
            UnitComponent unitComponent = unit.GetComponent<UnitComponent>();

            if (unitComponent.unitCode == unitCode && waveNumber == unitComponent.waveNumber) {
                return unit;
            }
        }

        return null;
    }

    private void _ShowDetail(List<Detail> details) {
        foreach (Detail detail in details) {
            // DetailSingle.Generate instantiates a new object on each call, so cached rows can be
            // shown again after the content is cleared.
            GameObject detailObject = detail.Generate();

            // Passing false keeps the prefab's local layout under the content object instead of
            // its world position.
            detailObject.transform.SetParent(content.transform, false);

            GameObject sep = (GameObject)Instantiate(Constant.GetObject("Prefabs/UI/DetailsList/DetailBorder"));
            sep.transform.SetParent(content.transform, false);
        }
    }

    private DetailSingle _GenerateDetail(string label, string value,  Detail.FieldTypes fieldType) {
        return new DetailSingle(label, value, fieldType);
    }
}
