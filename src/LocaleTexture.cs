/*
 * Serializable pairing of a locale with the texture shown for it.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class LocaleTexture
{
	public string locale;
	public Texture texture;

	public LocaleTexture(string locale, Texture texture)
	{
		this.locale = locale;
		this.texture = texture;
	}
}
