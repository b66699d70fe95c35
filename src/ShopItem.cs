/*
 * Attaches a shop item identifier, defaulting to 0, to a scene object.
 */
using UnityEngine;
public class ShopItem : MonoBehaviour
{
  public int shopItemID = 0;
}
