/*
 * Recolours every mesh, skinned mesh and particle system under a root object, including inactive
 * ones, for the ally or enemy team. Materials are matched by shader name against a fixed table. A
 * matching material is replaced by a per-team copy with the team colour set on the property named
 * in the table. Copies are cached per team by the source material's instance ID, so renderers that
 * share a material also share its copy. Materials whose shader is not in the table are left as
 * they are.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class TeamHighlightColorizer
{
	private static readonly Color allyColor;

	private static readonly Color enemyColor;

	private static readonly Color allyTransparentColor;

	private static readonly Color enemyTransparentColor;

	private static readonly Color allyGlassColor;

	private static readonly Color enemyGlassColor;

	private static readonly Color allyLightColor;

	private static readonly Color enemyLightColor;

	private static readonly Color allySolidColor;

	private static readonly Color enemySolidColor;

	private static readonly Color allyOpaqueColor;

	private static readonly Color enemyOpaqueColor;

	private static readonly Color enemyParticleColor;

	private static readonly Color allyParticleColor;

	private static readonly Dictionary<string, TeamHighlightShaderSettings> shaderSettings;

	/// <summary>
	/// There is a separate cache per team, so one source material can have one ally copy and one
	/// enemy copy.
	/// </summary>
	private Dictionary<int, Material> allyMaterials = new Dictionary<int, Material>();

	private Dictionary<int, Material> enemyMaterials = new Dictionary<int, Material>();

	static TeamHighlightColorizer()
	{
		// Unity's three-argument Color constructor sets alpha to 1.
		allyColor = new Color(0f, 0.431f, 1f);
		enemyColor = new Color(0.612f, 0f, 0.035f);
		allyTransparentColor = new Color(0f, 0.431f, 1f, 0.274f);
		enemyTransparentColor = new Color(1f, 0f, 0f, 0.274f);
		allyGlassColor = new Color(0f, 0.376f, 1f, 0.49f);
		enemyGlassColor = new Color(0.506f, 0f, 0f, 0.435f);
		allyLightColor = new Color(0.45f, 0.75f, 0.905f, 1f);
		enemyLightColor = new Color(0.875f, 0.27f, 0.27f, 1f);
		allySolidColor = new Color(0f, 0.39f, 1f, 1f);
		enemySolidColor = new Color(0.86f, 0.057f, 0.057f, 1f);
		allyOpaqueColor = new Color(0f, 0.38f, 0.99f, 1f);
		enemyOpaqueColor = new Color(1f, 0f, 0f, 1f);
		enemyParticleColor = new Color(1f, 0.01f, 0.05f);
		allyParticleColor = new Color(0f, 0.431f, 1f);
		// Dictionary.Add throws on a repeated key. Inside a static constructor that exception
		// would make the whole type unusable, so every shader name in the table must be distinct.
		Dictionary<string, TeamHighlightShaderSettings> dictionary = new Dictionary<string, TeamHighlightShaderSettings>();
		dictionary.Add(StringResolver.ResolveString(1518538780), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518539220), TeamHighlightColorizer.allyColor, TeamHighlightColorizer.enemyColor, true));
		dictionary.Add(StringResolver.ResolveString(1518539227), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518539220), TeamHighlightColorizer.allyColor, TeamHighlightColorizer.enemyColor, true));
		dictionary.Add(StringResolver.ResolveString(1518539166), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518539220), TeamHighlightColorizer.allyColor, TeamHighlightColorizer.enemyColor, true));
		dictionary.Add(StringResolver.ResolveString(1518539129), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518539220), TeamHighlightColorizer.allyOpaqueColor, TeamHighlightColorizer.enemyOpaqueColor, true));
		dictionary.Add(StringResolver.ResolveString(1518539080), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518539030), TeamHighlightColorizer.allyLightColor, TeamHighlightColorizer.enemyLightColor));
		dictionary.Add(StringResolver.ResolveString(1518539008), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518590181), TeamHighlightColorizer.allyTransparentColor, TeamHighlightColorizer.enemyTransparentColor));
		dictionary.Add(StringResolver.ResolveString(1518540522), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518590181), TeamHighlightColorizer.allyTransparentColor, TeamHighlightColorizer.enemyTransparentColor));
		dictionary.Add(StringResolver.ResolveString(1518540476), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518590181), TeamHighlightColorizer.allyGlassColor, TeamHighlightColorizer.enemyGlassColor));
		dictionary.Add(StringResolver.ResolveString(1518540429), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518590181), TeamHighlightColorizer.allySolidColor, TeamHighlightColorizer.enemySolidColor));
		dictionary.Add(StringResolver.ResolveString(1518540371), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518539220), TeamHighlightColorizer.allyOpaqueColor, TeamHighlightColorizer.enemyOpaqueColor));
		dictionary.Add(StringResolver.ResolveString(1518540347), new TeamHighlightShaderSettings(StringResolver.ResolveString(1518590181), TeamHighlightColorizer.allyColor, TeamHighlightColorizer.enemyColor));
		TeamHighlightColorizer.shaderSettings = dictionary;
	}

	public void SetHighlight(bool isEnemy, GameObject root)
	{
		// Passing true includes renderers on inactive children.
		MeshRenderer[] componentsInChildren = root.GetComponentsInChildren<MeshRenderer>(true);
		SkinnedMeshRenderer[] componentsInChildren2 = root.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		this.ApplyToRenderers(isEnemy, componentsInChildren);
		this.ApplyToRenderers(isEnemy, componentsInChildren2);
		ParticleSystem[] componentsInChildren3 = root.GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < componentsInChildren3.Length; i++)
		{
			// Particle systems with this tag are skipped and keep their own start colour.
			if (!componentsInChildren3[i].CompareTag(StringResolver.ResolveString(1518540299)))
			{
				ParticleSystem particleSystem = componentsInChildren3[i];
				Color startColor;
				if (isEnemy)
				{
					startColor = TeamHighlightColorizer.enemyParticleColor;
				}
				else
				{
					startColor = TeamHighlightColorizer.allyParticleColor;
				}
				particleSystem.startColor = startColor;
			}
		}
	}

	private void ApplyToRenderers(bool isEnemy, Renderer[] renderers)
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			// Unity's overloaded == also reports destroyed objects as null, so those renderers and
			// materials are skipped too.
			if (!(renderers[i] == null))
			{
				// sharedMaterials returns a new array, so the replacements made below only reach
				// the renderer when the array is assigned back after the inner loop.
				Material[] sharedMaterials = renderers[i].sharedMaterials;
				for (int j = 0; j < sharedMaterials.Length; j++)
				{
					Material material = sharedMaterials[j];
					if (!(material == null))
					{
						if (!(material.shader == null))
						{
							Dictionary<int, Material> dictionary;
							if (isEnemy)
							{
								dictionary = this.enemyMaterials;
							}
							else
							{
								dictionary = this.allyMaterials;
							}
							Dictionary<int, Material> dictionary2 = dictionary;
							Material material2;
							// For example, if two renderers share material M with ID 42, the first
							// creates copy C and caches 42 → C, and the second receives C without
							// making another copy.
							if (!dictionary2.TryGetValue(material.GetInstanceID(), out material2))
							{
								string name = material.shader.name;
								TeamHighlightShaderSettings settings;
								if (TeamHighlightColorizer.shaderSettings.TryGetValue(name, out settings))
								{
									// The copy keeps the source's shader and properties. Only the
									// team colour, and when the settings ask for it the secondary
									// colour, are changed.
									Material material3 = new Material(material);
									Color value;
									if (isEnemy)
									{
										value = settings.enemyHighlightColor;
									}
									else
									{
										value = settings.allyHighlightColor;
									}
									Color value2 = value;
									material3.SetColor(settings.colorPropertyName, value2);
									if (settings.shouldResetSecondaryColor)
									{
										material3.SetColor(StringResolver.ResolveString(1518540780), settings.secondaryResetColor);
									}
									sharedMaterials[j] = material3;
									dictionary2.Add(material.GetInstanceID(), material3);
								}
							}
							else
							{
								sharedMaterials[j] = material2;
							}
						}
					}
				}
				renderers[i].sharedMaterials = sharedMaterials;
			}
		}
	}
}
