// Stand-in for Unity's Camera: a pinhole projection from its transform onto the screen; Render draws nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float farClipPlane = 1000f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
					{
						return camera;
					}
				}
				return null;
			}
		}

		public void Render()
		{
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = PixelsPerUnitAtOne() / Math.Max(Math.Abs(local.z), 1e-6f);
			return new Vector3(Screen.width * 0.5f + local.x * scale, Screen.height * 0.5f + local.y * scale, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float scale = PixelsPerUnitAtOne();
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) / scale, (position.y - Screen.height * 0.5f) / scale, 1f);
			// The ray starts at the camera's position, while Unity's starts on the near clip
			// plane.
			return new Ray(transform.position, transform.rotation * local);
		}

		float PixelsPerUnitAtOne()
		{
			return Screen.height * 0.5f / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
		}
	}
}
