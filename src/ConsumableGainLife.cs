/*
 * Grants three lives through the game manager.
 */
using UnityEngine;

public class ConsumableGainLife : Consumable
{
    public override void Consume()
    {
        Constant.GetGameManager().GainLife(3);
    }
}
