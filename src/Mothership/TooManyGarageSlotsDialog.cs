/*
 * Fills the label with the localized message formatted around totalCost, then activates the
 * object; Hide only deactivates it.
 */
using UnityEngine;

namespace Mothership
{
	public class TooManyGarageSlotsDialog : MonoBehaviour
	{
		public UILabel Message;

		public void Show(uint totalCost)
		{
			Message.text = string.Format(
				Localization.Get(Localization.Key.MergeOrSell_Message_FixmeHardToDefine), 
				totalCost);

			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
