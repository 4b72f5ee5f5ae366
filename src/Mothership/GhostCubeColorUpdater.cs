/*
 * Turns a preview object translucent and recolours its materials. Start collects every child
 * renderer's materials, swaps each to the fade shader, lowers alpha, then records the colours it
 * applies. ApplyColor later changes the palette colour. Redify tints the recorded colours red or
 * restores them. Both ApplyColor and Redify read the lists recorded in Start, so they must not run
 * before it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mothership
{
	public class GhostCubeColorUpdater : MonoBehaviour
	{
		/// <summary>
		/// Each material is a key only once, however many renderers list it; all later loops walk
		/// these keys.
		/// </summary>
		private Dictionary<Material, Shader> _shaderDictionary = new Dictionary<Material, Shader>();

		/// <summary>
		/// Entry i matches the i-th material, in key order, that has _DiffColor. The specular and
		/// reflective lists follow the same rule for their own properties.
		/// </summary>
		private List<Color> _initialDiffuseColors;

		private List<Color> _initialReflectiveColors;

		private List<Color> _initialSpecularColors;

		private Shader _fadeShader;

		internal Shader fadeShader
		{
			get
			{
				return this._fadeShader;
			}
			set
			{
				this._fadeShader = value;
			}
		}

		private PaletteColor _initialColor;

		internal PaletteColor initialColor
		{
			get
			{
				return this._initialColor;
			}
			set
			{
				this._initialColor = value;
			}
		}

		private void Start()
		{
			Renderer[] componentsInChildren = base.GetComponentsInChildren<Renderer>();
			foreach (Renderer renderer in componentsInChildren)
			{
				for (int k = 0; k < renderer.materials.Length; k++)
				{
					// The shader is recorded before the swap below replaces it.
					this._shaderDictionary[renderer.materials[k]] = renderer.materials[k].shader;
				}
			}
			foreach (Material material in this._shaderDictionary.Keys)
			{
				material.shader = this.fadeShader;
			}
			// AlphaIt runs before StoreInitialColors, so the recorded reflective colour keeps its
			// lowered alpha of 0.2.
			this.AlphaIt();
			this.StoreInitialColors();
		}

		private void StoreInitialColors()
		{
			this._initialDiffuseColors = new List<Color>();
			this._initialSpecularColors = new List<Color>();
			this._initialReflectiveColors = new List<Color>();
			MeshFilter[] componentsInChildren = base.transform.GetComponentsInChildren<MeshFilter>();
			if (componentsInChildren != null)
			{
				foreach (Material material in this._shaderDictionary.Keys)
				{
					if (material.HasProperty("_DiffColor"))
					{
						// Diffuse and specular are set from initialColor rather than read back
						// from the material.
						material.SetColor("_DiffColor", this.initialColor.diffuse);
						this._initialDiffuseColors.Add(this.initialColor.diffuse);
					}
					if (material.HasProperty("_SpecColor"))
					{
						material.SetColor("_SpecColor", this.initialColor.specular);
						this._initialSpecularColors.Add(this.initialColor.specular);
					}
					if (material.HasProperty("_ReflectColor"))
					{
						Color color = material.GetColor("_ReflectColor");
						this._initialReflectiveColors.Add(color);
					}
				}
			}
		}

		/// <summary>
		/// Overwrites the recorded colours as well as the materials, so a later Redify(false)
		/// restores this colour and not the initial one.
		/// </summary>
		internal void ApplyColor(PaletteColor color)
		{
			int num = 0;
			int num2 = 0;
			foreach (Material material in this._shaderDictionary.Keys)
			{
				if (material.HasProperty("_DiffColor"))
				{
					material.SetColor("_DiffColor", color.diffuse);
					this._initialDiffuseColors[num++] = color.diffuse;
				}
				if (material.HasProperty("_SpecColor"))
				{
					material.SetColor("_SpecColor", color.specular);
					this._initialSpecularColors[num2++] = color.specular;
				}
			}
		}

		private void AlphaIt()
		{
			MeshFilter[] componentsInChildren = base.transform.GetComponentsInChildren<MeshFilter>();
			if (componentsInChildren != null)
			{
				// Diffuse and specular alpha become 0.4; reflective alpha becomes half that, 0.2.
				float a = 0.4f;
				foreach (Material material in this._shaderDictionary.Keys)
				{
					if (material.HasProperty("_DiffColor"))
					{
						Color color = material.GetColor("_DiffColor");
						color.a = a;
						material.SetColor("_DiffColor", color);
					}
					if (material.HasProperty("_SpecColor"))
					{
						Color color2 = material.GetColor("_SpecColor");
						color2.a = a;
						material.SetColor("_SpecColor", color2);
					}
					if (material.HasProperty("_ReflectColor"))
					{
						Color color3 = material.GetColor("_ReflectColor");
						color3.a = a * 0.5f;
						material.SetColor("_ReflectColor", color3);
					}
				}
			}
		}

		/// <summary>
		/// With redify false, each material gets its recorded colour back. With true, each material
		/// gets a red tint built from that colour.
		/// </summary>
		internal void Redify(bool redify)
		{
			MeshFilter[] componentsInChildren = base.transform.GetComponentsInChildren<MeshFilter>();
			if (componentsInChildren != null)
			{
				int num = 0;
				int num2 = 0;
				int num3 = 0;
				foreach (Material material in this._shaderDictionary.Keys)
				{
					if (material.HasProperty("_DiffColor"))
					{
						// Each list has its own counter, because a material may have some of the
						// three properties and lack others.
						Color color = this._initialDiffuseColors[num++];
						if (redify)
						{
							// Red is tripled and clamped into 0.9–1, so red 0.5 gives 1.0 and red
							// 0.1 gives 0.9. Alpha is kept, so translucency stays.
							color.r = Mathf.Clamp(color.r * 3f, 0.9f, 1f);
							color.g = 0.1f;
							color.b = 0.1f;
						}
						material.SetColor("_DiffColor", color);
					}
					if (material.HasProperty("_SpecColor"))
					{
						Color color2 = this._initialSpecularColors[num3++];
						if (redify)
						{
							color2.r = Mathf.Clamp(color2.r * 3f, 0.9f, 1f);
							color2.g = 0.1f;
							color2.b = 0.1f;
						}
						material.SetColor("_SpecColor", color2);
					}
					if (material.HasProperty("_ReflectColor"))
					{
						Color color3 = this._initialReflectiveColors[num2++];
						if (redify)
						{
							color3.r = Mathf.Clamp(color3.r * 3f, 0.9f, 1f);
							color3.g = 0.1f;
							color3.b = 0.1f;
						}
						material.SetColor("_ReflectColor", color3);
					}
				}
			}
		}
	}
}
