/*
 * On click, builds a CentreRobotCommand from the injected factory and runs it immediately.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public class CentreRobotButton : MonoBehaviour
	{
		[Inject] internal CommandBuilder commandFactory { private get; set; }

		private void OnClick()
		{
			commandFactory.Build<CentreRobotCommand>().Execute();
		}
	}
}
