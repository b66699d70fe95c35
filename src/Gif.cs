/*
 * Cycles an Image through the sprites array, showing each for timeForEachFrame seconds of
 * Constant's time and wrapping to the first sprite after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gif : MonoBehaviour {
    public Sprite[] sprites;
    public float timeForEachFrame;

    private int currentIndex;
    private Image img;
    private float currentTime;

    public void Start() {
        img = GetComponent<Image>();
        img.sprite = sprites[currentIndex];
        currentTime = timeForEachFrame;
    }

    public void Update() {
        currentTime -= Constant.GetTime().Passed();

        if (currentTime <= 0) {
            ++currentIndex;

            // Wraps to index 0 after the last sprite, so the animation loops.
            if (currentIndex >= sprites.Length) {
                currentIndex = 0;
            }

            currentTime = timeForEachFrame;
            img.sprite = sprites[currentIndex];
        }
    }
}
