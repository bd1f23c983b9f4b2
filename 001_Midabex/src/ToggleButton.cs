using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guarda el botón actual de su grupo de botones
/// </summary>
public class ToggleButton : MonoBehaviour {
	private Button _button;

	public void SetButton(Button button)
	{
		_button = button;
	}
}
