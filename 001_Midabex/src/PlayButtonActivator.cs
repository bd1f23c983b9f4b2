/*
 * Each frame, enables the attached button only when the free-mode configuration singleton is idle
 * and has already produced at least one configuration.
 */
using Midabex.Model.FreeMode;
using UnityEngine;
using UnityEngine.UI;

    [RequireComponent(typeof(Button))]
    public class PlayButtonActivator : MonoBehaviour
    {
        private Button _button;

        private void Awake()
        {
            _button = GetComponent<Button>(); // Get the Button component attached to this GameObject
        }

        // Update is called once per frame
        private void Update()
        {
            FreeModeConfigurationComponent component = FreeModeConfigurationComponent.Instance;

            // Both conditions are required: before the first round exists there is nothing to
            // play, and while a new round is being generated the old one is about to be replaced.
            _button.interactable = !component.Generating && component.LastConfigurationGenerated != null;
        }
    }
