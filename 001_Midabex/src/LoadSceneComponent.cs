/*
 * Loads an inspector-chosen scene through GameMgr, additively or not. SceneName wraps the name in
 * a serializable class that converts implicitly to and from string.
 */
using UnityEngine;

public class LoadSceneComponent : MonoBehaviour
{
    public SceneName SceneName;
    
    public void LoadScene(bool additive)
    {
        if (additive)
        {
            GameMgr.Instance.LoadSceneAdditive(SceneName);
        }
        else
        {
            GameMgr.Instance.LoadScene(SceneName);
        }
    }
}

[System.Serializable]
public class SceneName
{
    public string Name;

    /// <summary>
    /// Requires a non-null SceneName, because its Name is read directly.
    /// </summary>
    public static implicit operator string(SceneName sceneName)
    {
        return sceneName.Name;
    }

    public static implicit operator SceneName(string sceneName)
    {
        return new SceneName() { Name = sceneName };
    }

    public override string ToString()
    {
        return Name;
    }
}
