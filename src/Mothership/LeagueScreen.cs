/*
 * League view driven by its injected controller, which is handed this screen on injection; the
 * screen then hides itself. SetHasPlayed chooses between showing the star and league panels or a
 * warning. SetLeague picks one league emblem, and SetStars fills in stars.
 */
using UnityEngine;
using Svelto.IoC;

namespace Mothership
{
	public sealed class LeagueScreen : MonoBehaviour, IDependencyInjectable
	{
		void IDependencyInjectable.OnDependenciesInjected ()
		{
			leagueScreenController.SetScreen (this);
			Hide ();
		}

		bool _isActive;

		public GameObject panelStars;
		public GameObject panelLeague;
		public GameObject panelWarningMessage;
		public GameObject[] stars;
        public GameObject[] leagues;

		[Inject]
		internal LeagueScreenComponent leagueScreenController
		{
			private get; set;
		}

		public void SetLeague(uint league)
        {
            uint objectIndex = 0;
            // Only the object whose position equals league stays on, so a league past the end of
            // the array hides every emblem.
            foreach (GameObject leagueObject in leagues)
            {
                if(objectIndex == league)
                {
                    leagueObject.SetActive(true);
                }
                else
                {
                    leagueObject.SetActive(false);
                }
                objectIndex++;
            }
        }

		public void SetHasPlayed(bool hasPlayed)
		{
			if(hasPlayed)
			{
                panelStars.SetActive(true);
                panelLeague.SetActive(true);
                panelWarningMessage.SetActive(false);
			}
			else
			{
                panelStars.SetActive(false);
                panelLeague.SetActive(false);
                panelWarningMessage.SetActive(true);
            }
		}

		public void SetStars(uint starCount)
		{
			uint starIndex = 0;
			// The first starCount objects are shown in array order, so 3 with five stars shows
			// three and hides two, and 0 hides all.
			foreach(GameObject star in stars)
			{
				if(starIndex < starCount)
				{
					star.SetActive (true);
				}
				else
				{
					star.SetActive (false);
				}
				starIndex++;
			}
		}

		public void Show()
		{
			_isActive = true;
			gameObject.SetActive (true);
		}

		public void Hide()
		{
			_isActive = false;
			gameObject.SetActive (false);
		}

		public bool IsActive()
		{
			return _isActive;
		}
	}
}
