using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
	private bool loadStarted = false;
	public Image loadingBar;
	private AsyncOperation async = null;

	// on script CallBack
	protected void Update () {
		// Kicks Async Operation
		if (!loadStarted) {
			// StartCoroutine runs LoadNewScene up to its first yield, which assigns async before
			// the next Update reads its progress.
			StartCoroutine (LoadNewScene ());
			loadingBar.fillAmount = 0;        
			loadStarted = true;
			return;
		}
		// Updates the loading bar
		if (loadStarted) {
			SetPercentComplete (async);
		}
	}
	// Starts Async Operation
	IEnumerator LoadNewScene(){
		async = SceneManager.LoadSceneAsync (Constant.SceneToLoad);
		while (!async.isDone) {
			yield return 0; // wait for next frame
		}
	}
	// Sets the progress of the loading bar
	void SetPercentComplete(AsyncOperation async){
		loadingBar.fillAmount = async.progress;
	}

}
