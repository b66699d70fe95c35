/*
 * Base for one-shot items; each subclass applies its whole effect in Consume.
 */
using UnityEngine;

public abstract class Consumable : MonoBehaviour

{
    public abstract void Consume();
}
