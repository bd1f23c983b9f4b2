/*
 * Holds a localization key and caches its translated text, looking it up on first use and
 * refreshing the cache whenever the language manager reports a language change.
 */
using System;
using SmartLocalization;

[Serializable]
public class LocalizedString
{
	public string key;

	[NonSerialized]
	private string cached;

	public string toString()
	{
		if (cached != null)
		{
			return cached;
		}
		// Unsubscribing before subscribing keeps one handler per instance, even when the cache is
		// null again after deserialization.
		LanguageManager.Instance.OnChangeLanguage -= _OnChangeLanguage;
		LanguageManager.Instance.OnChangeLanguage += _OnChangeLanguage;
		OnChangeLanguage();
		return cached;
	}

	public void OnChangeLanguage()
	{
		_OnChangeLanguage(LanguageManager.Instance);
	}

	private void _OnChangeLanguage(LanguageManager lm)
	{
		cached = lm.GetTextValue(key);
	}

	public static implicit operator string(LocalizedString locString)
	{
		return locString == null ? string.Empty : locString.toString();
	}
}
