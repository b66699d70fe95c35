/*
 * Serializable record of a unit type's fixed properties, which other code reads by unit code for
 * the name, description, health, speed and flying flag.
 */
using SettlersEngine;
using UnityEngine;
using System;

[Serializable]
public class Unit {
    public int unitCode;
    public string name;
    [TextArea(3, 10)]
    public string description;
    public string prefabPath;
    public string spritePath;

    public float health;
    public float speed;
    public bool flying;
    public float points;
}
