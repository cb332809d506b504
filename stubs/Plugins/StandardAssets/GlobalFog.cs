// Stand-in for Standard Assets' GlobalFog image effect: a component that keeps `enabled`, draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class GlobalFog : MonoBehaviour
	{
	}
}
