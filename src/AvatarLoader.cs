/*
 * When injection finishes, loads a PresetAvatarMap asset from Resources and asks the shop service
 * for the avatar map. The resulting dictionary of avatar info is handed to OnAvatarsLoaded.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed partial class AvatarLoader : IDependencyInjectable
{
	Texture2D _avatarAtlas;

	Dictionary<string, Rect> _avatarRects;

	PresetAvatarMap _presetAvatarMap;

	[Inject]
	internal IShop RequestFactory { private get; set; }

	[Inject]
	internal CommandBuilder Avatars { private get; set; }

	void IDependencyInjectable.OnDependenciesInjected()
	{
		// The as cast leaves the map null if the asset is missing or is of another type.
		_presetAvatarMap = Resources.Load(StringResolver.ResolveString(1518580663)) as PresetAvatarMap;

		RequestFactory.Create<AvatarMapRequest>().SetAnswer(new ServiceAnswer<ReadOnlyDictionary<string, AvatarInfo>>(OnAvatarsLoaded)).Execute();
	}
}
