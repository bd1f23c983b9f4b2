/*
 * Loads the scene named by NextScene in the game model's configuration, read at call time, through
 * GameMgr's additive or regular loader.
 */
using UnityEngine;

public class LoadNextScene : MonoBehaviour {

    public void Load(bool additive)
    {
        if (additive)
        {
            GameMgr.Instance.LoadSceneAdditive(GameMgr.Instance.GameModel.Configuration.NextScene);
        }
        else
        {
            GameMgr.Instance.LoadScene(GameMgr.Instance.GameModel.Configuration.NextScene);
        }
    }
}
