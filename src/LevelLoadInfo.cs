/*
 * Wraps one asynchronous scene load that waits for an explicit go-ahead. Begin starts loading with
 * activation held off, and ActivateScene lets Unity switch to the loaded scene.
 */
using UnityEngine;

public class LevelLoadInfo
{
    private string m_levelName = null;
    private AsyncOperation m_asyncInfo = null;

    public LevelLoadInfo(string levelname)
    {
        m_levelName = levelname;
    }

    public string LevelName { get { return m_levelName; } }

    public float PercentageLoaded
    {
        get
        {
            // Reads 0 before Begin. Unity holds progress at 0.9 while activation is off, so this
            // stays at 90 until ActivateScene.
            if (m_asyncInfo == null) return 0.0f;
            return m_asyncInfo.progress * 100.0f;
        }
    }

    public bool IsDone
    {
        get
        {
            if (m_asyncInfo == null) return false;
            return m_asyncInfo.isDone;
        }
    }

    public bool IsLoading
    {
        get { return m_asyncInfo != null; }
    }

    public bool ActivationEnabled
    {
        get { return m_asyncInfo.allowSceneActivation; }
    }

    public void Begin()
    {
        m_asyncInfo = Application.LoadLevelAsync(m_levelName);
        m_asyncInfo.allowSceneActivation = false;
    }

    public void ActivateScene()
    {
        m_asyncInfo.allowSceneActivation = true;
    }

}
