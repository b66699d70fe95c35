using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Alert : MonoBehaviour {
  private Text msg;
  private GameObject alertTextObject;
  private string message = null;
  private float alertTime = 2.5f;
  private int lastAlert = 0;

  public void Awake() {
    alertTextObject = transform.Find("AlertText").gameObject;
    msg = alertTextObject.GetComponent<Text>();
    alertTextObject.SetActive(false);
  }

  //Called once per frame
  public void Update() {
    // Visibility is driven every frame from message; null hides the text.
    if (message != null) {
      alertTextObject.SetActive(true);
      msg.text = message;
    } else {
      alertTextObject.SetActive(false);
    }
  }

  //Sets a message for alertTime seconds
  public void Set(string message) {
    this.message = message;
    StartCoroutine(Show());
  }

  public void Set(string message, float time) {
    this.message = message;
    StartCoroutine(ShowForTime(time));
  }

  /// <summary>
  /// Clears the message when the time runs out, unless a newer alert has been set since.
  /// </summary>
  private IEnumerator ShowForTime(float time) { // clears the message after the given time
    int alert = ++lastAlert;
    yield return new WaitForSeconds(time);
    if (alert == lastAlert) {
      message = null;
    }
  }

  private IEnumerator Show() { // clears the message after alertTime seconds
    int alert = ++lastAlert;
    yield return new WaitForSeconds(alertTime);

    if (alert == lastAlert) {
      message = null;
    }
  }
}
