/*
 * Serializable pairing of a locale with its bold, medium and light fonts.
 */
using UnityEngine;
using System;

[Serializable]
public sealed class LocaleFont
{
	public string locale;
	public Font boldFontRef;
	public Font mediumFontRef;
	public Font lightFontRef;
}
