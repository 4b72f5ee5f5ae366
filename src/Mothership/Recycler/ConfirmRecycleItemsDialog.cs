/*
 * Confirmation dialog for recycling. Show and Hide toggle its GameObject, and UpdateLabels fills
 * the cost label and the message.
 */
using System;
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;

namespace Mothership.Recycler
{
	public sealed class ConfirmRecycleItemsDialog : MonoBehaviour
	{
		public UILabel numCubesLabel;
		public UILabel totalRobitsCostLabel;

		//========
		//MONOBEHAVIOUR FUNCTIONS
		//========
		private void Start ()
		{
		}

		//========
		//PUBLIC FUNCTIONS
		//========
		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The cost label gets the plain number. The message uses "#,0" grouping, so 12345 becomes
		/// "12,345" under a culture that uses comma separators. Both placeholders in the
		/// string-table template are replaced.
		/// </summary>
		public void UpdateLabels (uint numCubes, long totalRobits)
		{
			totalRobitsCostLabel.text = totalRobits.ToString();

			var cubeCount = numCubes.ToString();
			var robitCount = totalRobits.ToString(@"#,0");
			var replacedString = StringTable.Instance.GetString("RECYCLE_GIVE_ROBITS")
				.Replace("{cubecount}", cubeCount)
				.Replace("{robitcount}", robitCount);
			numCubesLabel.text = replacedString;
		}
	}
}
