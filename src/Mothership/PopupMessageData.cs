/*
 * Holds popup message entries set in the inspector and registers them with the injected presenter
 * on Start, if one was injected.
 */
using UnityEngine;
using Svelto.IoC;

namespace Mothership
{
	public class PopupMessageData : MonoBehaviour
	{
		public PopupMessageInfo[] data;

		[Inject]
		internal PopupMessagePresenter presenter
		{
			private get;
			set;
		}

		void Start()
		{
			if (presenter != null)
			{
				presenter.RegisterPopupInfos(data);
			}
		}
	}

	/// <summary>
	/// Pairs a popup text and its display time in seconds, default 2, with a placement type.
	/// </summary>
	[System.Serializable]
	public sealed class PopupMessageInfo
	{
		public string Text = string.Empty;
		public float VisibleTime = 2f;
		public InvalidPlacementType type;
	}
}
