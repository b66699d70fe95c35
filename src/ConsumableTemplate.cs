/*
 * Plain data describing a consumable: display text, sprite and prefab paths, and cost.
 */
using UnityEngine;

public class ConsumableTemplate
{
    public int id;
    public string name;
    public string description;
    public string spritePath;
    public string prefabPath;
    public float cost;
}
