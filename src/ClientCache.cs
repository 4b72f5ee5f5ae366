/*
 * Static fields hold client state shared across the program, with no instance to create; the
 * texture cache is built with a size argument of 150.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal static class ClientCache
{
	internal static byte[] cachedBytes = null;

	internal static RobotDragData dragData = null;

	internal static LruCache<string, UnityEngine.Texture2D> textureCache = new LruCache<string, UnityEngine.Texture2D>(150);

	internal static Dictionary<UniqueSlotIdentifier, uint> slotCounts = new Dictionary<UniqueSlotIdentifier, uint>();

	internal static bool isReady = false;

	internal static bool isLoading = false;
}
