/*
 * One day shield in the daily gift panel. Start numbers it by its position among its siblings, and
 * SetActiveDay swaps between the active and inactive sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageEscudoController : GUIController {
    public Text TextNumero;
    public Sprite SpriteInactivo;
    public Sprite SpriteActivo;
    
    Image _image;
	// Use this for initialization
    #region Unity Overrides

    public override bool Init() {
        _image = GetComponent<Image>();
        return base.Init() && CheckCampo(_image, "Image") && 
                CheckCampo(SpriteActivo, "SpriteActivo")&&
                CheckCampo(SpriteInactivo, "SpriteInactivo");
    }

    void Start() {
        // Sibling index is zero-based, so the first shield reads 1.
        TextNumero.text = (transform.GetSiblingIndex() + 1).ToString();
    }

    void Update() {
    }

    #endregion

    #region General methods

    public void SetActiveDay(bool active) {
        _image.sprite = active ? SpriteActivo : SpriteInactivo;
    }
    #endregion
}
