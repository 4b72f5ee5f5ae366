/*
 * Asset that stores a serialized list of local-only cube script names.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class LocalOnlyScriptTypes : ScriptableObject
{
	public List<string> localOnlyCubeScripts = new List<string>();
}
