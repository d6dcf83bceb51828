/*
 * Loads the "loading" scene in the background at startup and shows its progress in a label and a
 * fill sprite. Activation is held back until progress reaches 0.9, where Unity pauses a load whose
 * activation is withheld, and is then released.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class ObbFirstLoadScene : MonoBehaviour {

	public UILabel loadingProgress;
	public UISprite loadingSp;
	void Start () {
		loadingProgress.text=string.Empty;
		StartCoroutine(LoadGameScene());
	}


	IEnumerator LoadGameScene(){

		AsyncOperation async= SceneManager.LoadSceneAsync("loading");
		async.allowSceneActivation = false;
		float oldProgress=0;
		while(async.progress < 0.9f){
			if(oldProgress<async.progress)
			{
				// For example, a progress of 0.456 shows "Loading 45%..." and a fill of 0.456.
				loadingProgress.text = "Loading "+Mathf.Floor(async.progress*100)+"%...";
				loadingSp.fillAmount=async.progress;
				Debug.Log("Loading... "+async.progress);
				oldProgress=async.progress;
			}
			yield return new WaitForEndOfFrame ();    
		}
		
		
		async.allowSceneActivation = (true);
	}
}
