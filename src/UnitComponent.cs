/*
 * Base behaviour for a pooled enemy unit: health, death, healing, buffs and a parachute drop.
 * OnStartUp must run after each spawn to load health from the unit table, reset heal tracking,
 * take a fresh instance ID and resume movement. Damage goes through TakeDamage to Die, which
 * reports the kill and then either plays the death animation or despawns at once, while Finished
 * instead costs the player a life. isAlive gates Update, damage and healing, and _OnDespawn
 * returns the object and its heal effect to the pool.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(MovementComponent))]
[RequireComponent(typeof(UnitHealthComponent))]
public class UnitComponent: MonoBehaviour {

	public int unitCode;
	public bool hasDeathAnimation = false;
	public int waveNumber = 0;
	
	protected float health;
	protected float currentHealth;
	
	protected Image healthBar;
	protected GameObject healthBarObj;

	protected Animator animator;
	private UnitAnimationManager unitAnimationManager;
	private GameObject healEffect = null;
	private List<GameObject> healSpells;

	protected UnitHealthComponent unitHealth;
	
	protected MovementComponent movementComponent;
    /// <summary>
    /// Cleared on death, on despawn and during the parachute drop, and while false, Update and
    /// TakeDamage do nothing.
    /// </summary>
    protected bool isAlive = true;
    protected float buffAmount = 1.0f;
	
    private int instanceID;

    public void Awake() {
        unitHealth = GetComponent<UnitHealthComponent>();
        movementComponent = GetComponent<MovementComponent>();
        animator = GetComponent<Animator>();
        unitAnimationManager = new UnitAnimationManager(this);
    }

	public virtual void OnStartUp () {
		health = Constant.UNIT_PROPERTIES[unitCode].health;
		currentHealth = health;
        healSpells = new List<GameObject>();

		unitHealth.OnStartUp();
		unitHealth.Toggle(true);
        _UpdateHealthBar();
        // The health bar is switched on only long enough to draw full health, then hidden again.
        unitHealth.Toggle(false);

        _GenerateUniqueInstanceID();
        movementComponent.Pause(false);

    }

    public MovementComponent GetMovementComponent() {
        return movementComponent;
    }

    private void _GenerateUniqueInstanceID() {
        instanceID = Constant.GetUniqueNumber();
    }

    public int GetUniqueInstanceID() {
        return instanceID;
    }
    public float GetBuffAmount() {
        return buffAmount;
    }

    public virtual void Update () {
        if (!isAlive) {
            return;
        }
        _UpdateHealthBar();
    }
    public float GetHealth() {
        return health;
    }
    public float GetCurrentHealth() {
        return currentHealth;
    }
    public int GetWaveNumber() {
        return waveNumber;
    }
    public int GetUnitCode() {
        return unitCode;
    }
	public void Finished() {
		Constant.GetGameManager().RemoveLife();
		_OnDespawn();
	}

    protected void _OnDespawn() {
        SetAlive(false);
        unitHealth.Done();
        if (healEffect != null) {
            healEffect.transform.SetParent(null);
            SimplePool.Despawn(healEffect);
            healEffect = null;
        }
        // A pooled object that is reused therefore carries a different ID than it had in its
        // previous life.
        _GenerateUniqueInstanceID();
        movementComponent.OnDespawn();
		SimplePool.Despawn(gameObject);
	}

	private void Die() {
        SetAlive(false);
        Constant.GetGameManager().UnitKilled(this, GetPrizeMoneyAmount());
        _Die();
    }

    protected virtual void _Die() {
        if (hasDeathAnimation) {
            StartCoroutine(DeathAnimation());
        } else {
            _OnDespawn();
        }
    }

    protected UnitAnimationManager GetAnimationManager() {
        return unitAnimationManager;
    }
    
    IEnumerator DeathAnimation() {
        unitAnimationManager.Animate(UnitAnimationManager.AnimationAction.Die);
        _UpdateHealthBar();
        
        yield return new WaitForSeconds(2.5f);
        
        _OnDespawn();
    }
    
    protected void _UpdateHealthBar() {
        unitHealth.UpdateHealthBar(currentHealth, health);
    }

	public void TakeDamage(float damage) {
        if (!isAlive) {
            return;
        }
		// Die clears isAlive first, so hits after the killing blow return early and the kill is
		// reported once.
		currentHealth -= damage;
		if (currentHealth <= 0) {
            Die();
		}
	}

	public void Heal(GameObject caster, float percentage) {
        float healAmount = health * percentage;
		// A caster already healing this unit is ignored, so heals from one caster never stack, and
		// a null caster starts nothing.
		if (healSpells.Contains(caster)) {
			return;
		}
        if (caster != null) {
            StartCoroutine(HealOverTime(caster, healAmount));
        }
	}

    void _HealEffect(GameObject caster, bool show) {
        if (!show) {
            healSpells.Remove(caster);
        } else {
            healSpells.Add(caster);
        }
        // The shared heal effect exists while at least one caster is listed: it is spawned with
        // the first caster and returned to the pool when the last one leaves.
        if (healSpells.Count > 0 && healEffect == null) {
            healEffect = SimplePool.Spawn(Constant.GetObject(Constant.HEAL_EFFECT_PATH), Vector3.zero, transform.rotation);
            healEffect.transform.SetParent(transform, false);
            Vector3 healPos = healEffect.transform.localPosition;
            healPos.y = 1.3f;
            healEffect.transform.localPosition = healPos;
        } else if (healSpells.Count == 0 && healEffect != null)  {
            healEffect.transform.SetParent(null);
            SimplePool.Despawn(healEffect);
            healEffect = null;
        }
    }

    IEnumerator HealOverTime(GameObject caster, float amount) {
        // Animation
        unitHealth.Toggle(true);
        _HealEffect(caster, true);
        // The step size is fixed from the health missing at the start. With health 100 and
        // currentHealth 40 the step is 6 every 0.3 s, and with percentage 0.3 the amount is 30,
        // reached after five steps. At full health the step is 0, the loop is skipped, and only
        // the effect shows for one second.
        float healBase = (health - currentHealth)/10.0f;
        float totalHealed = 0;
        while (totalHealed < amount && healBase > 0) {
            if (!isAlive) {
                _HealEffect(caster, false);
                break;
            }
            // Clamping keeps health between 0 and the maximum even if damage or other heals
            // changed it in the meantime.
            currentHealth = Mathf.Clamp(currentHealth + healBase, 0, health);
            totalHealed = totalHealed + healBase;
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(1.0f);
        _HealEffect(caster, false);
    }

    public virtual float GetPrizeMoneyAmount() {
        return Constant.UNIT_PROPERTIES[unitCode].points;
    }

    public bool IsAlive() {
        return isAlive;
    }
    public void SetAlive(bool alive) {
        isAlive = alive;
    }
    /// <summary>
    /// Debuff and Buff scale maximum and current health together, keeping their ratio, so 50 of 100
    /// becomes 75 of 150 with a factor of 1.5. Buff also stores the factor for GetBuffAmount.
    /// </summary>
    public void Debuff(float amount) {
        currentHealth = currentHealth * amount;
        health = health * amount;
    }
    public void Buff(float amount) {
        buffAmount = amount;
        currentHealth = currentHealth * amount;
        health = health * amount;
    }
    public void ParashootDown() {
        StartCoroutine(TransportAnimation());
    }

    IEnumerator TransportAnimation() {
        SetAlive(false);
        // The unit stays not alive while it falls 0.05 per wait until it is at or below ground
        // height. It then becomes alive and asks its movement for a new destination.
        while(transform.position.y > Constant.GROUND_HEIGHT) {
            Vector3 pos = transform.position;
            pos.y = pos.y - 0.05f;
            transform.position = pos;
            yield return new WaitForSeconds(0.01f);
        }
        SetAlive(true);
        GetComponent<MovementComponent>().RecalculateDestination();
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.black;
        Bounds bounds = Constant.GetObjectsFullBounds(gameObject);
        Gizmos.DrawWireCube (bounds.center, bounds.size );
    }
}
