/*
 * Draws a row of star markers split by separators and tints the first markers to show progress.
 * SetStars must run before SetActiveStars, since it creates the image array the latter tints.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEstrellasGiftController : MonoBehaviour {
	public Color ActiveColor;

	public GameObject StarMarkerPrefab;

	public GameObject SeparatorPrefab;

	private Image[] _starImages;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetStars (int stars) {
		foreach (Transform child in transform) {
			Destroy (child.gameObject);
		}

		// Layout for 3 stars: separator, marker, separator, marker, separator, marker, separator.
		_starImages = new Image[stars];

		AddSeparator ();
		for (int i = 0; i < stars; i++) {
			GameObject instance = AddStarMarker ();
			Image image = instance.GetComponent<Image> ();
			_starImages [i] = image;
			AddSeparator ();
		}
	}

	public void SetActiveStars (int stars) {
		// Negative counts change nothing, and counts above the marker number are clamped. Example:
		// 2 of 4 markers gives two in ActiveColor and two white.
		if (stars < 0) return;

		if (stars > _starImages.Length) {
			GameMgr.Warning (name + ": has intentado activar más estrellas de las que existen");
			stars = _starImages.Length;
		}
		for (int i = 0; i < stars; i++) {
			_starImages [i].color = ActiveColor;
		}

		for (int i = stars; i < _starImages.Length; i++) {
			_starImages [i].color = Color.white;
		}
	}

	private GameObject AddStarMarker () {
		GameObject instance = Instantiate (StarMarkerPrefab);
		instance.transform.SetParent (transform);
		instance.transform.localScale = Vector3.one;
		return instance;
	}

	private void AddSeparator () {
		GameObject instance = Instantiate (SeparatorPrefab);
		instance.transform.SetParent (transform);
		instance.transform.localScale = Vector3.one;
	}
}
