/*
 * Keeps selected the button that a child StartPressed registers, so that the keyboard or the
 * gamepad always has a button to press, even after a click elsewhere has cleared the selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    private Button _button;

    public void SetButton(Button button)
    {
        _button = button;
    }

    private void Update()
    {
        if (_button != null && EventSystem.current.currentSelectedGameObject == null)
        {
            _button.Select();
        }
    }
}
