/*
 * Declares a bottom panel that adds nothing to StandardPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomPanel : StandardPanel {
}
