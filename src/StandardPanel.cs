/*
 * Caches this object's RectTransform on Awake so derived panels can use it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StandardPanel : MonoBehaviour{
    protected RectTransform rectTransform;
    public void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    
}
