/*
 * Debug label that shows the Game Center connection state every frame; authenticated takes
 * precedence over authenticating.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugGameCenterState : MonoBehaviour
{
    private Text text;

	// Use this for initialization
	void Start () {
        text = GetComponentInChildren<Text>();
		if(text == null) Destroy(this);
	}
	
	// Update is called once per frame
	void Update () {
	    // Destroy in Start takes effect only after the current frame's updates, so Update may
	    // still run once without a label.
	    if (text == null) return;

	    if (GameCenterManager.Instance.Authenticated)
	    {
	        text.text = "Conectado";
	    }
	    else if (GameCenterManager.Instance.Authenticating)
        {
            text.text = "Conectando...";
        }
	    else
        {
            text.text = "Desconectado";
        }
	}
}
