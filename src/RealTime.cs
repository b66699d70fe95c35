using UnityEngine;

public class RealTime : MonoBehaviour {
	private float lastRealtime;
	private float timePassed;
	// Use this for initialization
	public void Start () {
		this.lastRealtime = Time.realtimeSinceStartup;
	}
	
	// Update is called once per frame
	public void Update () {
		// realtimeSinceStartup ignores Time.timeScale, so Passed gives frame time even while
		// paused.
		this.timePassed = Time.realtimeSinceStartup - this.lastRealtime;
		this.lastRealtime = Time.realtimeSinceStartup;
	}

	public float Passed() {
		return this.timePassed;
	}
}
