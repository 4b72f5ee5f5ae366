using UnityEngine;

namespace Smaa
{
	/// Controls the debug pass.
	public enum DebugPass {
		/// Do not show the debug pass.
		Off,
		/// Show the edges stored in the RG channels of the input texture.
		Edges,
		/// Show the blend weight texture.
		Weights
	}

	/// What edge detection method to use?
	public enum EdgeDetectionMethod {
		/// Luminance. Recommended, as edges further away from the camera are detected (which are escluded with Color method).
		Luma = 1,
		/// Color. Can miss some edges, but is faster than luma method.
		Color,
		/// Depth. Only works if a depth buffer is present and can miss some edges.
		Depth
	}

	/// Modes of HDR input.
	public enum HDRMode {
		/// HDR is enabled when the camera is rendered with HDR.
		Auto = 0,
		/// HDR is enabled.
		On = 1,
		/// HDR is disabled.
		Off = 2
	}

	/// Preset Qualities.
	/// Low has a shorter edge detection radius, which is the most noticeable effect, while High and Ultra have slightly different
	/// corner detection. Ultra has diagonal detection, which affects edge crossings, at a cost. High and Ultra are nearly
	/// indistinguishable in still images.
	public enum QualityPreset {
		/// Disables temporal features, has the shortest edge detection radius.
		Low = 0,
		/// Enables temporal features, has a longer edge detection radius.
		Medium = 1,
		/// (Default) As medium quality, but enabling corner detection, which resolves some scenarios the edge detection misses.
		High = 2,
		/// As high quality but enabling diagonal detection, which is more expensive but resolves some scenarios the edge detection misses.
		Ultra = 3,
		/// User specified properties, enables reprojection.
		Custom = 4
	};
}
