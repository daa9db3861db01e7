using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSolarSystem : MonoBehaviour
{
    [SerializeField] protected string solarSystemScene;

    private void Awake()
    {
        LoadSceneAsync(solarSystemScene);
    }

    /// <summary>
    /// Load scene asyncronously.
    /// </summary>
    /// <param name="sceneName"></param>
    public void LoadSceneAsync(string sceneName)
    {
        // A scene still loading reports isLoaded false, so a second call during that time starts
        // another load.
        if (!IsSceneLoaded(sceneName))
        {
            StartCoroutine(LoadSceneCoroutine(sceneName));
        }
        else
        {
            Debug.Log("Scene has already been loaded.");
        }
    }

    /// <summary>
    /// Loads the scene.
    /// </summary>
    /// <param name="sceneName"></param>
    private IEnumerator LoadSceneCoroutine(string sceneName)
    {
        // Additive mode keeps the scenes already open, so this scene is added alongside them.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        // Wait until the scene is fully loaded  
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Check if the scene has been loaded.
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    private bool IsSceneLoaded(string sceneName)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            Scene currentScene = SceneManager.GetSceneAt(i);
            // Scenes are matched by name, not path, and only the first scene with that name is
            // checked.
            if (currentScene.name == sceneName)
            {
                return currentScene.isLoaded;
            }
        }
        return false;
    }
}
