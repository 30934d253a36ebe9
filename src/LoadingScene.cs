using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading cover and loads a scene.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    public void ChangeScene(string sceneName)
    {
        gameObject.SetActive(true);
        Time.timeScale = 1;
        SceneManager.LoadSceneAsync(sceneName);
    }
}
