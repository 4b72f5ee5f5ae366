/*
 * Passes the inspector-set grid size to the injected BadgeEventSource once, on Start.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public sealed class GridSizeData : MonoBehaviour
	{
		private BadgeEventSource _machineMap;

		public const int BAY_SIZE = 49;

		public int GridSizeX = 49;

		public int GridSizeY = 49;

		public int GridSizeZ = 49;

		[Inject]
		internal BadgeEventSource machineMap
		{
			private get
			{
				return this._machineMap;
			}
			set
			{
				this._machineMap = value;
			}
		}

		private void Start()
		{
			if (this.machineMap != null)
			{
				// The casts to byte wrap values above 255 (300 becomes 44). The call is skipped
				// when nothing was injected.
				this.machineMap.SetWorldSize((byte)this.GridSizeX, (byte)this.GridSizeY, (byte)this.GridSizeZ);
			}
		}
	}
}
