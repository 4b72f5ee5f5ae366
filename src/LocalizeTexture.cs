/*
 * Swaps a UITexture's picture to match the current language. On Start it adds an empty entry for
 * every string-table language that has none, applies the current language's texture, and then
 * reapplies it on each localize event until the object is destroyed.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LocalizeTexture : MonoBehaviour
{
	public UITexture texture;
	public List<LocaleTexture> localeTextures = new List<LocaleTexture>();

	void Start()
	{
		var languages = StringTable.Instance.languages;

		var names = new string[languages.Keys.Count];
		languages.Keys.CopyTo(names, 0);

		foreach (var item in names)
		{
			var language = item;

			if (!localeTextures.Any(t => t.locale == language))
				localeTextures.Add(new LocaleTexture(language, null));
		}

		UpdateTexture();

		Localization.onLocalize += UpdateTexture;
	}

	void OnDestroy()
	{
		Localization.onLocalize -= UpdateTexture;
	}

	private void UpdateTexture()
	{
		var texture = localeTextures.FirstOrDefault(a => a.locale == Localization.language);
		// Entries added by Start have a null texture, so such a language clears the picture
		// instead of logging a warning.
		if (texture != null)
		{
			this.texture.mainTexture = texture.texture;
		}
		else
		{
			Utility.Console.LogWarning(Localization.language + " localization texture not set");
		}
	}
}
