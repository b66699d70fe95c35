/*
 * Adds 25 money through the game manager.
 */
using UnityEngine;

public class ConsumableMoney : Consumable
{
    public override void Consume()
    {
        Constant.GetGameManager().AddMoney(25);
    }
}
