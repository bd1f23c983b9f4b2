/*
 * Applies initialLanguage through SmartLocalization's LanguageManager in Start; ChangeLanguage
 * switches to another language code at runtime.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageSelector : MonoBehaviour
{
    public string initialLanguage;

    public void Start()
    {
        LanguageManager.Instance.ChangeLanguage(initialLanguage);
    }

    public void ChangeLanguage(string langCode)
    {
        LanguageManager.Instance.ChangeLanguage(langCode);
    }
}
