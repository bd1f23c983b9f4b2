/*
 * Exposes one tooltip manager through a lazily found static instance and places a shared tooltip
 * at a given point. Awake claims the instance or destroys a duplicate. ShowTooltipAt converts the
 * point into the tooltip parent's local space, shows the tooltip, sets its text, and adds the
 * offset before positioning it.
 */
using Midabex.Util;
using UnityEngine;

public class TooltipManager : MonoBehaviour
{
    private static TooltipManager _instance;
    public static TooltipManager Instance
    {
        get { 
            if(_instance == null){
                // Covers access before Awake has run.
                _instance = FindObjectOfType<TooltipManager>();
            }

            return _instance;
        }
    }

    public TooltipController TooltipController;

    public Vector2 TooltipOffset;

    private RectTransform _rectTransform;

    private void Awake()
    {

        _rectTransform = transform as RectTransform;

        // A second manager destroys its entire GameObject.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    public void ShowTooltipAt(Vector2 pos, string text)
    {
        pos = (TooltipController.transform.parent as RectTransform).InverseTransformPoint(pos);
        TooltipController.gameObject.SetActive(true);
        TooltipController.SetText(text);

        // The offset is applied in parent-local units, so local (100,50) with offset (10,-20)
        // gives (110,30).
        pos += TooltipOffset;
        PositionCalculation.SetPosition(TooltipController.transform as RectTransform, pos);
    }

    public void HideTooltip()
    {
        // Text and position stay as they are until the next show call.
        TooltipController.gameObject.SetActive(false);
    }

}
