/*
 * Deals every unit damage equal to its current health.
 */
using UnityEngine;

public class ConsumableClearEnemies : Consumable
{
    public override void Consume()
    {
        Constant.GetLevelLoader().ForeachUnit(u =>
        {
            u.TakeDamage(u.GetCurrentHealth());
        });
    }
}
