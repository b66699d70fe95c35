using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes go through the Loading scene, which loads Constant.SceneToLoad; popups go on the
/// scene's Canvas.
/// </summary>
public static class Utility {
	public static void LoadScene(string sceneName) {
		Constant.SceneToLoad = sceneName;
		SceneManager.LoadScene("Loading");
	}

	public static void ShowPopup(Popup popup) {
		popup.transform.SetParent(Constant.GetCanvasController().transform, false);
	}
}
