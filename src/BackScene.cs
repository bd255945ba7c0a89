/*
 * Loads sceneName when Escape is released or BackTo is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackScene : MonoBehaviour
{
	public string sceneName = "gameplay";

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape)) {
			BackTo();
		}
	}

	public void BackTo()
	{
		SceneManager.LoadScene(sceneName);
	}
}
