/*
 * Holds serializable viewport tolerances and camera distance bands, editable in the Unity
 * inspector. The find tolerance (0.2) is larger than the lose tolerance (0.1), and the three
 * distances rise from 200 to 500.
 */
using System;
namespace Simulation
{
	[Serializable]
	public sealed class KinematicOnVisibilitySettings
	{
        public float findViewportTolerance = 0.2f; //we need to have some tolerance so not to immediately lose targets that are at edge of the screen because we don't have time to turn camera to find them
        public float loseViewportTolerance = 0.1f;
        public float cameraLowerInactivityDistance = 200.0f; //distance for the items to be considered for Kinematic search/alert
        public float cameraUpperInactivityDistance = 300.0f;
        public float maxCameraActivityDistance = 500.0f;
	}
}
