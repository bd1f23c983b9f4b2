/*
 * Debug button for one daily-gift slot of the next milestone (Milestone + 1). It numbers itself
 * from its position among its siblings. It greys out when that milestone gives no character or the
 * slot is already claimed. On click it records the gift and marks itself claimed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugButtonDias : MonoBehaviour
{
    private int _buttonNumber;

    public void OnButtonClicked()
    {
        GameMgr.Instance.StoreController.markDailyGift(GameMgr.Instance.Milestone + 1, _buttonNumber);
        markAsGot();
    }

	// Use this for initialization
	void Start ()
	{
	    // Slots are 1-based: the third sibling (index 2) becomes slot 3.
	    _buttonNumber = transform.GetSiblingIndex() + 1;

        Text text = gameObject.GetComponentInChildren<Text>();
        if (text != null)
        {
            text.text = _buttonNumber.ToString();
        }

        var nextMilestoneCharacter = GameMgr.Instance.GameConfiguration.Personajes.getByMilestone(GameMgr.Instance.Milestone + 1);
        if (nextMilestoneCharacter == null)
        {
            gameObject.GetComponent<Button>().interactable = false;
            return;
        }

        bool gotten = GameMgr.Instance.StoreController.getDailyGiftProgress(GameMgr.Instance.Milestone + 1, _buttonNumber);
        if (gotten)
        {
            markAsGot();
        }
    }

    /// <summary>
    /// Needs a Button on the same object; red plus non-interactable is the claimed look used both
    /// on load and after a click.
    /// </summary>
    protected void markAsGot()
    {
        gameObject.GetComponent<Button>().image.color = Color.red;
        gameObject.GetComponent<Button>().interactable = false;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
