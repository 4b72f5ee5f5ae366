/*
 * An exception type created from a WWW request; the request's details are not stored.
 */
using System;
using UnityEngine;

internal sealed class WebRequestException : Exception
{
	public WebRequestException(WWW www)
	{
	}
}
