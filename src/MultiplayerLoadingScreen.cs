/*
 * Loading-screen panel switcher that survives scene loads and shows only the panel named after the
 * scene being loaded.
 */
using System;
using UnityEngine;

public sealed class MultiplayerLoadingScreen : GenericLoadingScreen
{
	public GameObject[] scenePanels;

	public void SetSceneName(string name)
	{
		bool flag = false;
		// Every panel with a matching name is activated and all others are deactivated, even when
		// nothing matches.
		for (int i = 0; i < this.scenePanels.Length; i++)
		{
			this.scenePanels[i].SetActive(this.scenePanels[i].name == name);
			if (this.scenePanels[i].name == name)
			{
				flag = true;
			}
		}
		if (!flag)
		{
			Utility.Console.LogWarning("MultiplayerLoadingScreen.SetSceneName - No panels found by name " + name);
		}
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		base.transform.parent = null;
	}
}
