using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ColorPaletteRequest : CachedRequest<ColorPaletteData>, IColorPaletteRequest, IServiceRequest, IAnswerOnComplete<ColorPaletteData>
{
	private const int FloatsPerColor = 8;

	public ColorPaletteRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518567159), 3)
	{
	}

	protected override byte GetOperationCode()
	{
		return 14;
	}

	protected override bool TryGetCached(out ColorPaletteData cached)
	{
		cached = GameCache.colorPalette;
		return cached != null;
	}

	protected override ColorPaletteData ParseResponse(OperationResponse response)
	{
		float[] values = (float[])response.Parameters[1];
		List<PaletteColor> colors = new List<PaletteColor>();
		for (int i = 0; i + FloatsPerColor <= values.Length; i += FloatsPerColor)
		{
			colors.Add(new PaletteColor(new Color(values[i], values[i + 1], values[i + 2], values[i + 3]), new Color(values[i + 4], values[i + 5], values[i + 6], values[i + 7])));
		}
		GameCache.colorPalette = new ColorPaletteData(colors);
		return GameCache.colorPalette;
	}
}
