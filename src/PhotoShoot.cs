/*
 * On start, asks the scene's map to load world 0, level 6.
 */
using UnityEngine;

public class PhotoShoot : MonoBehaviour {
	public void Start() {
		Constant.GetMap ().LoadMap(0, 6);
	}
}
