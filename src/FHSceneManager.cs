/*
 * Wraps scene loading so a direct load records the scene being left, and BackToPreviousScene
 * returns there through the loading screen; the instance persists across scenes so that record
 * survives.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes, directly or through the loading screen, and remembers the scene left last.
/// </summary>
public class FHSceneManager : SingletonMono<FHSceneManager>
{
    public bool isReset { get; set; }

    string m_PreviousScene;

    protected override bool keepAcrossScenes
    {
        get { return true; }
    }

    public void LoadScene(string sceneName)
    {
        // Only direct loads update the previous scene; LoadSceneWithLoading leaves it as it was.
        m_PreviousScene = GetCurrentSceneName();
        SceneManager.LoadScene(sceneName);
    }

    public string GetCurrentSceneName()
    {
        return Application.loadedLevelName;
    }

    public void LoadSceneWithLoading(string sceneName)
    {
        SingletonMono<FHLoadingManager>.instance.LoadToScene(sceneName);
    }

    public void BackToPreviousScene()
    {
        if (!string.IsNullOrEmpty(m_PreviousScene))
        {
            LoadSceneWithLoading(m_PreviousScene);
        }
    }
}
