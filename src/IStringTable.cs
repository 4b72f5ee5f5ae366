/*
 * Localisation contract that looks up a string by tag, substitutes one key in a tagged string, and
 * sets or resolves the current language.
 */
using System.Collections.Generic;

public interface IStringTable
{
	//-- Properties
	Dictionary<string,string> languages { get; }
	string currentLanguageString { get; }

	//-- Methods
	string GetString (string tag);
	string GetReplaceString(string tag, string searchKey, string replaceWithValue);
	void SetLanguage (string languageKey);
	string GetLanguageKeyFromString (string language);
}
