/*
 * Animates a slider toward an earned star count and swaps the gift image between its unbought and
 * bought sprites when the bar is full. SetMaxStars sets up the markers and the range. AnimateTo
 * enables the SliderAnimation component, and Update refreshes the bar each frame while it runs.
 * The animation's finish event disables it and applies the final state.
 */
using Midabex.Configuration;
using UnityEngine;
using UnityEngine.UI;
// ReSharper disable All

[RequireComponent (typeof (Slider))]
[RequireComponent (typeof (SliderAnimation))]
[RequireComponent (typeof (PanelEstrellasGiftController))]
public class SliderEpochGiftController : GUIController {
	public Image ImageGift;

	public PanelEstrellasGiftController PanelEstrellasGiftController;

	[HideInInspector] private Sprite _disabledImageGift;

	public Sprite DisabledImageGift {
		get { return _disabledImageGift; }
		set {
			_disabledImageGift = value;
			// While no animation runs, the new sprite shows at once only if the bar is not full;
			// during animation UpdateBarState picks the sprite each frame.
			if (!_sliderAnimation.enabled && (Mathf.Abs (_slider.value - _slider.maxValue) >= 0.01)) {
				ImageGift.sprite = _disabledImageGift;
			}
		}
	}

	[HideInInspector] public Sprite _enabledImageGift;

	public Sprite EnabledImageGift {
		get { return _enabledImageGift; }
		set {
			_enabledImageGift = value;
			if (!_sliderAnimation.enabled && (Mathf.Abs (_slider.value - _slider.maxValue) < 0.01)) {
				ImageGift.sprite = _enabledImageGift;
			}
		}
	}

	private Slider _slider;
	private SliderAnimation _sliderAnimation;

	public event System.EventHandler AnimationFinished {
		add { _sliderAnimation.AnimationFinished += value; }
		remove { _sliderAnimation.AnimationFinished -= value; }
	}

	public override bool Init () {
		_slider = GetComponent<Slider> ();
		_sliderAnimation = GetComponent<SliderAnimation> ();
		_sliderAnimation.enabled = false;

		return base.Init ()
		       && CheckCampo (ImageGift, "ImageGift")
		       && CheckCampo (PanelEstrellasGiftController, "PanelEstrellasGiftController");
	}

	/// <summary>
	/// Configura el slider
	/// </summary>
	/// <param name="maxStars">Número de estrellas máximo</param>
	public void SetMaxStars (int maxStars) {
		// Zero becomes 1. Example: 5 stars gives 4 markers, maxValue 5 and value 0.
		if (maxStars == 0) maxStars = 1;
		PanelEstrellasGiftController.SetStars (maxStars - 1);
		_slider.maxValue = maxStars;
		_slider.value = 0;
	}

	public void AnimateTo (int stars) {
		// The target is clamped to the slider range, and the finish handler removes itself after
		// one call.
		_sliderAnimation.TargetValue = Mathf.Clamp (stars, _slider.minValue, _slider.maxValue);
		_sliderAnimation.AnimationFinished += SliderAnimationOnAnimationFinished;
		_sliderAnimation.enabled = true;
	}

	private void SliderAnimationOnAnimationFinished (object sender, System.EventArgs eventArgs) {
		_sliderAnimation.AnimationFinished -= SliderAnimationOnAnimationFinished;
		_sliderAnimation.enabled = false;
		UpdateBarState ();
	}

	private void UpdateBarState () {
		PanelEstrellasGiftController.SetActiveStars ((int) _slider.value);
		// Full means within 0.01 of maxValue; the star tint uses the value truncated to int.
		ImageGift.sprite = Mathf.Abs (_slider.value - _slider.maxValue) < 0.01 ? EnabledImageGift : DisabledImageGift;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if (_sliderAnimation.enabled) {
			UpdateBarState ();
		}
	}
}
