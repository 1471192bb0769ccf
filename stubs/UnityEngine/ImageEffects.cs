// Stand-in for the Unity engine's standard image effects (namespace UnityStandardAssets.ImageEffects),
// written from the project's callers. Nothing is drawn; they are behaviours that can be enabled.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : MonoBehaviour
	{
	}

	public class ScreenSpaceAmbientOcclusion : MonoBehaviour
	{
	}
}
