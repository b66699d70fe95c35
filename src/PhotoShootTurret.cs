/*
 * Starts like its base turret, then calls _StartFirePointThreads right away.
 */
using UnityEngine;

public class PhotoShootTurret : TurretShooting {
	public override void Start(){
		base.Start();
		_StartFirePointThreads ();
	}
}
