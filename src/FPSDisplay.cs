/*
 * Shows a frames-per-second readout in test mode and removes the counter object otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class FPSDisplay: MonoBehaviour {
    private float updateRate;

    private int frameCount = 0;
    private float dt = 0;
    private float fps = 0;
    private Text fpsCounter;

    public FPSDisplay() {
        updateRate = 4.0f;
    }

    public void Awake() {
        // Outside test mode the counter object is destroyed and this component is disabled, so
        // Update never writes to it.
        if (!Constant.TEST_MODE) {
            Destroy(GameObject.Find("FPSCounter"));
            enabled = false;
        }
    }

    public void Start() {
        fpsCounter = GameObject.Find("FPSCounter").transform.Find("Text").GetComponent<Text>();
    }

    public void Update() {
        frameCount++;
        dt += Time.deltaTime;

        // With updateRate 4 the readout refreshes about every 0.25 s; for example, 15 frames over
        // 0.26 s shows about 57.7.
        if (dt > 1.0 / updateRate) {
            fps = frameCount / dt;
            frameCount = 0;
            dt = 0;
            fpsCounter.text = Convert.ToString(fps);
        }
    }
}
