/*
 * Drives a Game Center button: a click opens the achievements screen when the player is
 * authenticated, or else starts authentication unless one is already running. Update keeps the
 * button non-interactable while authentication runs. Start applies the Android sprite set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonGameCenterController : MonoBehaviour {

    public Sprite SpriteAndroid;
    public Sprite SpriteAndroid_ON;
    public Sprite SpriteAndroid_Disabled;
    public Sprite SpriteIos;
    public Sprite SpriteIos_ON;
    public Sprite SpriteIos_Disabled;

    Button button;

    // Use this for initialization
    void Start() {
        button = GetComponent<Button>();
        SetSprites(SpriteAndroid, SpriteAndroid_ON, SpriteAndroid_Disabled);
    }

    /// <summary>
    /// Button.spriteState returns a struct copy, so it is edited locally and assigned back. The
    /// sprites are only set when the button has an image.
    /// </summary>
    void SetSprites(Sprite sprite, Sprite spriteOn, Sprite spriteDisabled = null) {
        var image = button.image;
        if(image != null) {
            image.sprite = sprite;
            var spriteState = button.spriteState;
            spriteState.highlightedSprite = spriteOn;
            spriteState.pressedSprite = spriteOn;
            spriteState.disabledSprite = spriteDisabled;
            button.spriteState = spriteState;
        }
    }

    public void OnClick() {
        if(GameCenterManager.Instance.Authenticated)
        {
          Debug.Log("Conectados. Mostramos retos");
          GameCenterManager.Instance.ShowAchievementsUI();

        }
        else {
            if(GameCenterManager.Instance.Authenticating) {
                return;
            }
            GameCenterManager.Instance.Authenticate();
        }
    }

    public void Update() {
        button.interactable = !GameCenterManager.Instance.Authenticating;
    }
}
