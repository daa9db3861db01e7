using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This script unloads a scene when the object starts.
/// </summary>
public class SceneUnloader : MonoBehaviour
{
    /// <summary>
    /// The named scene must be loaded and must not be the only loaded scene, or Unity returns no
    /// operation to wait on.
    /// </summary>
    [SerializeField] protected string sceneToUnload;
    
    private void Start()
    {
        UnloadSceneAsync(sceneToUnload);
    }

    /// <summary>
    /// Unload scene coroutine method.
    /// </summary>
    /// <param name="sceneName"></param>
    private void UnloadSceneAsync(string sceneName)
    {
        StartCoroutine(UnloadSceneCoroutine(sceneName));
    }

    /// <summary>
    /// Unloads the scene.
    /// </summary>
    /// <param name="sceneName"></param>
    private IEnumerator UnloadSceneCoroutine(string sceneName)
    {
        // The unload starts in Start, so it happens as soon as this object becomes active.
        AsyncOperation asyncOperation = SceneManager.UnloadSceneAsync(sceneName);

        // Wait until the scene is fully unloaded
        while (!asyncOperation.isDone)
        {
            yield return null;
        }
    }
}
