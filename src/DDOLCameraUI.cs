/*
 * Keeps this singleton canvas tied to the current main camera by reassigning its worldCamera each
 * time a scene finishes loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DDOLCameraUI : MIRINO.Singleton<DDOLCameraUI>
{
	private void OnEnable()
    {
		SceneManager.sceneLoaded += this.OnLevelFinishedLoading;
	}
	private void OnDisable()
	{
		SceneManager.sceneLoaded -= this.OnLevelFinishedLoading;
	}
	
	void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
	{
		SetCamera();
	}
	private void SetCamera()
	{
		//Set screen space overlay camera
		GetComponent<Canvas>().worldCamera = Camera.main;
	}
}
