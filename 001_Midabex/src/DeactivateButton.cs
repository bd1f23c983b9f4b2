/*
 * Each frame, sets whether the attached button can be clicked: it is disabled while the free-mode
 * configuration singleton reports that it is generating a new setup.
 */
using Midabex.Model.FreeMode;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class DeactivateButton : MonoBehaviour
{
    private Button _button;
    private FreeModeConfigurationComponent _configurationComponent;

    private void Awake()
    {
        _button = GetComponent<Button>(); // Get the Button component attached to this GameObject
    }

    private void Start()
    {
        _configurationComponent = FreeModeConfigurationComponent.Instance;
    }

    private void Update()
    {
        // Because this is polled every frame, the button becomes usable again as soon as
        // generation finishes, without subscribing to any event.
        _button.interactable = !_configurationComponent.Generating;
    }
}
