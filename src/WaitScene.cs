/*
 * Starts loading the WavePatternEditor scene asynchronously when EnterLevelEditor is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WaitScene : MonoBehaviour {
    public void EnterLevelEditor() {
        SceneManager.LoadSceneAsync("WavePatternEditor");
    }
}
