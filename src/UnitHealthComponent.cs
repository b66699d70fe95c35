/*
 * Spawns a health indicator from a prefab under the world-space canvas and keeps it floating above
 * the unit's main renderer. The indicator shows only while health is below full. Visibility is
 * kept in two places, the CanvasGroup alpha and the visible flag, and the flag also gates the
 * per-frame repositioning.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitHealthComponent : MonoBehaviour
{
    private GameObject healthIndicator;
    private Image healthBar;
    private Renderer mainRenderer;
    private CanvasGroup canvasGroup;
    private bool visible = true;

    public void Awake()
    {
        healthIndicator = (GameObject)Instantiate(Constant.GetObject("Prefabs/Units/Addons/HealthIndicator"), Vector3.zero, transform.rotation);
        healthIndicator.transform.SetParent(Constant.GetWorldSpaceCanvas().transform, false);
        mainRenderer = _GetUnitsMainRenderer();
        canvasGroup = healthIndicator.GetComponent<CanvasGroup>();
        healthBar = healthIndicator.transform.Find("HealthBar").gameObject.GetComponent<Image>();
        OnStartUp();
    }
    public void OnStartUp()
    {
    }
    //跟路径无关，算法取第一个renderer的tag不是prop的renderer
    private Renderer _GetUnitsMainRenderer()
    {
        var components = GetComponentsInChildren<Renderer>();
        foreach (var component in components)
        {
            if (component.gameObject.tag == Constant.PROP_TAG) continue;
            return component;
        }
        return null;
    }

    public void Update()
    {
        if(visible)
        {
            Vector3 position = mainRenderer.bounds.center;
            // Lifts the bar 0.2 units above the top of the renderer's bounds; for example, a
            // center y of 1 with an extent y of 1 puts it at 2.2.
            position.y += mainRenderer.bounds.extents.y + 0.2f;
            healthIndicator.transform.position = position;
        }
    }
    public void Done()
    {
        Toggle(false);
    }

    public void Toggle(bool show)
    {
        canvasGroup.alpha = show ?  1 : 0;
        visible = show;
    }
    public void UpdateHealthBar(float current, float total)
    {
        // Full health hides the bar; for example, 50 of 100 shows it at fill 0.5.
        if (current == total)
        {
            if (visible == true) Toggle(false);
            return;
        }
        if (visible != true) Toggle(true);
        healthBar.fillAmount = current / total;
    }
}
