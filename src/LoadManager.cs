/*
 * Keeps the most recently awakened instance statically and passes scene changes to SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadManager : MonoBehaviour
{
	public static LoadManager instance;

	void Awake()
	{
		instance = this;
	}

	public void changeScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}
}
