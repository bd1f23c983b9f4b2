/*
 * Stores which configuration's save to load on the game manager, then loads the Game scene.
 */
using Midabex.Configuration;
using UnityEngine;

public class LoadSaveGameComponent : MonoBehaviour
{
    public RoundConfiguration.EnmConfigurationType ConfigurationType;
    
    public void LoadSaveGame()
    {
        GameMgr.Instance.LoadGame = ConfigurationType;
        GameMgr.Instance.LoadScene("Game");
    }
}
