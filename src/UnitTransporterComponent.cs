using UnityEngine;

/// <summary>
/// The Skeleton Transporter: a flyer that every dropSleepTime seconds drops a Skeleton, which takes
/// its path, falls to the ground and walks on, counted in the wave.
/// </summary>
public class UnitTransporterComponent: FlyingUnitComponent {

    private float sleepTime;
    public float dropSleepTime = 4.0f;

    public override void OnStartUp() {
        base.OnStartUp();

        sleepTime = dropSleepTime;
    }

    public override void Update() {
        base.Update();
        if (!IsAlive()) {
            return;
        }
        sleepTime = sleepTime - Time.deltaTime;
        if (sleepTime <= 0) {
            sleepTime = dropSleepTime;
            _DropSkeleton();
        }
    }

    private void _DropSkeleton() {
        GameObject clone = SimplePool.Spawn(Constant.GetObject(Constant.UNIT_PROPERTIES[Constant.UNIT_SOLDIER].prefabPath), transform.position, transform.rotation);
        UnitComponent skeleton = clone.GetComponent<UnitComponent>();

        skeleton.OnStartUp();
        skeleton.waveNumber = waveNumber;
        skeleton.Buff(GetBuffAmount());
        skeleton.GetMovementComponent().CopyPathFrom(movementComponent);
        skeleton.ParashootDown();
        Constant.GetLevelLoader().RegisterDynamicallySpawnedUnit(skeleton);
    }
}
