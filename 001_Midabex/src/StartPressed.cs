/*
 * Selects the assigned button and registers this object's Button with the parent's ToggleButton.
 */
using UnityEngine;
using UnityEngine.UI;



public class StartPressed : MonoBehaviour {
	public Button button;
	
	// Use this for initialization
	void Start () 
	{
		
		button.Select ();
		transform.parent.GetComponent<ToggleButton>().SetButton(GetComponent<Button>());
	}
}
