/*
 * An arrow that bobs toward a point to draw attention to it. Activate puts it under a world-space
 * or screen-space canvas, sizes, offsets and rotates it, then records startPos and a first target
 * above it. Each Update moves it toward the target at a speed scaled by
 * Constant.GetTime().Passed(). When it arrives, the sign flips and the arrow heads for the other
 * side of startPos.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialArrow : MonoBehaviour {
  Vector3 startPos;
  Vector3 target;
  bool activated;

  public LocationType locationType;

  public enum LocationType {
    WorldSpace,
    ScreenSpace,
  }

  /// <summary>
  /// Sign of the current bob direction; Update negates it each time the target is reached.
  /// </summary>
  public float flip = 1;
  float arrowMoveSpeed = 0.4f;
  float animationMoveAmount = 0.1f;

  /// <summary>
  /// World space bobs by 0.1 units and screen space by 10. For example, screen space with flip at
  /// -1 gives -10.
  /// </summary>
  public float GetMoveAmount() {
    if (locationType == LocationType.WorldSpace) {
      return animationMoveAmount * flip;
    }
    return 10.0f * flip;
  }

  public float GetMoveSpeed() {
    if (locationType == LocationType.WorldSpace) {
      return arrowMoveSpeed;
    }
    return 50;
  }

  // Use this for initialization
  public void Start() {
  }

  /// <summary>
  /// Screen-space arrows get a 150 by 150 rect and font size 150; world-space arrows get 3 by 3 and
  /// font size 3.
  /// </summary>
  void SetSize() {
    RectTransform rectTransform = transform.GetComponent<RectTransform>();
    Text txt = transform.GetComponent<Text>();

    if (locationType == LocationType.ScreenSpace) {
      rectTransform.sizeDelta = new Vector2(150.0f, 150.0f);
      txt.fontSize = 150;
    } else {
      rectTransform.sizeDelta = new Vector2(3, 3);
      txt.fontSize = 3;
    }
  }

  /// <summary>
  /// The arrow is parented first, with worldPositionStays false, so the size and position set
  /// afterwards apply inside the new canvas.
  /// </summary>
  public void Activate(Vector3 start) {
    if (locationType == LocationType.WorldSpace) {
      transform.SetParent(GameObject.Find("WorldSpaceCanvasStatic").transform, false);
    } else {
      transform.SetParent(GameObject.Find("Canvas").transform, false);
    }
    SetSize();
    // In world space the arrow is raised one unit and shifted diagonally so it sits above and
    // beside the point.
    if (locationType == LocationType.WorldSpace) { 
      start.y = start.y+1;
      start.x = start.x - 0.4f;
      start.z = start.z + 0.4f;
      transform.GetComponent<RectTransform>().rotation = Quaternion.Euler(60, -48, 95);
    }

    if (locationType == LocationType.ScreenSpace) {
      start.y = start.y + 150;
      transform.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, 90);
    }
    transform.position = start;
    startPos = start;
    target = startPos;
    target.y += GetMoveAmount();
    activated = true;
  }

  // Update is called once per frame
  public void Update() {
    if (activated == false) {
      return;
    }
    // movement is the distance allowed this frame. When the remaining distance is within it, the
    // arrow lands on the target and the bob reverses. In world space the arrow then swings between
    // startPos.y + 0.1 and startPos.y - 0.1.
    float movement = GetMoveSpeed() * Constant.GetTime().Passed();
    Vector3 toTarget = target - transform.position;
    transform.position = Vector3.MoveTowards(transform.position, target, movement);
    if (toTarget.magnitude <= movement) {
      flip *= -1;
      target = startPos;
      target.y += GetMoveAmount();
    }
  }

  public void LateUpdate() {
  }
}
