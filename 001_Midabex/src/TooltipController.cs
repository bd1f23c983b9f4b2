/*
 * SetText replaces the text of the assigned TextTooltip label; TextTooltip must be set before
 * calling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipController : MonoBehaviour {

    public Text TextTooltip;

    public void SetText(string text)
    {
        TextTooltip.text = text;
    }

	private void Start () {
		
	}
	
	// Update is called once per frame
	private void Update () {
		
	}
}
