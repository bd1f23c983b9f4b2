/*
 * When enabled, shows the confirmation GUI only if a save exists for the chosen configuration
 * type.
 */
using Midabex.Configuration;
using UnityEngine;

public class SaveGameChecker : MonoBehaviour
{
    public RoundConfiguration.EnmConfigurationType ConfigurationType;
    public IManagedGUI SavegameConfirmation;
    
    void OnEnable ()
    {
        if (SaveGame.ExistsSave(ConfigurationType))
        {
            GUIManager.Instance.SetCurrentGUI(SavegameConfirmation);
        }
    }
}
