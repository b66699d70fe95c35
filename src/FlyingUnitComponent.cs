/*
 * Replaces a flying unit's death with two coroutines. One plays the death animation and the other
 * drops the unit to ground height. Despawning waits for both, using the shared deathFlyingFinished
 * flag.
 */
using UnityEngine;
using System.Collections;

public class FlyingUnitComponent : UnitComponent {
	private bool deathFlyingFinished = false;

    protected override void _Die () {
        StartCoroutine(DeathAnimation());
        StartCoroutine(AnimateFlyerDeath());
    }

    private IEnumerator DeathAnimation() {
        animator.SetBool("IsDead", true);
        yield return new WaitForSeconds(1.5f);

        // Despawn happens after 1.5 s or after the fall ends, whichever comes later.
        while(!deathFlyingFinished) {
            yield return new WaitForSeconds(0.1f);
        }

        _OnDespawn();
    }

    private IEnumerator AnimateFlyerDeath() {
        while (transform.position.y > Constant.GROUND_HEIGHT) {
            // Each step lowers the unit by 0.05. The loop stops once the height is at or below
            // GROUND_HEIGHT, so it can finish up to 0.05 below it.
            transform.position = new Vector3(transform.position.x, transform.position.y - 0.05f, transform.position.z);
            yield return new WaitForSeconds(0.001f);
        }

        deathFlyingFinished = true;
    }
}
