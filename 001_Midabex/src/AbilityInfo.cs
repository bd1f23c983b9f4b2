/*
 * Drives one ability button in the purchase UI. Start caches the Button and Image on the same
 * object and the InfoController of InfoPanel, then writes Cost into that controller's cost text.
 * Changing Bought swaps in the bought sprites, hides the cost text and unlocks NextButton. The
 * Bought setter uses the references cached in Start, so Start must run before Bought is changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Abilities;

public class AbilityInfo : MonoBehaviour {
	
	public FidelityLabels Ability;
	public int Level;
	public int Cost;

    public Sprite BoughtSprite;
    public Sprite BoughtSpriteHover;

    public Button NextButton;

	public GameObject InfoPanel;

	public bool _bought;

	internal Button CurrentButton;
	internal Image CurrentImage;
	private InfoController _infoController;

	public bool Bought
	{
		get { return _bought; }
		set
		{
            // Setting the current value again does nothing, so the sprites and NextButton change
            // only when the value differs.
            if (_bought == value)
            {
                return;
            }

            CurrentImage.sprite = BoughtSprite;
            // SpriteState is a struct, so it is copied, edited and assigned back for the button to
            // pick up the new sprites.
            SpriteState ss = CurrentButton.spriteState;
            ss.highlightedSprite = BoughtSpriteHover;
            ss.pressedSprite = BoughtSpriteHover;
            CurrentButton.spriteState = ss;

			_infoController._cost.enabled = false;

            if (NextButton != null)
            {
                NextButton.interactable = true;
            }

			_bought = value;
		}
	}

	// Use this for initialization
	void Start () 
	{
		CurrentButton = GetComponent<Button> ();
		CurrentImage = GetComponent<Image> ();

		_infoController = InfoPanel.GetComponent<InfoController> ();
		_infoController._cost.text = Cost.ToString();
	}
}
