/*
 * Loads the scene named by the static scene field asynchronously once enabled, filling loadingBar
 * with progress; menus set scene before enabling it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	public Image loadingBar;
	private AsyncOperation async;
	public static string scene= "Game";

	void OnEnable(){
		// Restores normal speed, so the 0.1 s wait below is not stretched by a slowed timeScale.
		Time.timeScale = 1;
		StartCoroutine(StartGame());

	}

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(0.1f);
		async = Application.LoadLevelAsync(scene);
		async.allowSceneActivation = true;
	}

	void Update() {
		if(async!= null && !async.isDone)
			if(loadingBar != null)
				loadingBar.fillAmount = async.progress;
	}
}
