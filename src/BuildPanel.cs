/*
 * Extends StandardPanel with icon width and padding constants and an empty Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildPanel : StandardPanel {
  public const float ICON_WIDTH = 112;
  public const float ICON_PADDING = 5;

  // Use this for initialization
  public void Start() {
  }
}
