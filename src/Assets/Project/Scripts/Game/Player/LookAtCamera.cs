/*
 * Turns the object each physics step to face the same way as the main camera, which suits
 * world-space labels. When FollowY is set, the camera's full forward vector is copied, including
 * its vertical tilt. Otherwise only the camera's horizontal heading is taken, and the object keeps
 * its own vertical forward component.
 */
using UnityEngine;
using UnityEngine.UI;

public class LookAtCamera : MonoBehaviour
{
	public bool FollowY;

	private bool _isVisible;
	
	private Transform _cameraTransform;
	private float _modeDistance = 350;

	void Start()
	{
		// The camera transform is cached once, so a main camera swapped in later is not followed.
		_cameraTransform = Camera.main.transform;
	}

	void FixedUpdate()
	{
		// Unity's overloaded null check also covers a camera that has since been destroyed.
		if (_cameraTransform == null)
			return;

		Vector3 pos = _cameraTransform.position;
		pos.y = transform.position.y;

		Vector3 forward = Vector3.zero;

		if (FollowY)
		{
			forward = _cameraTransform.forward;

		}
		else
		{
			// Mixes the camera's x and z with the object's own forward y, so the object turns
			// about its vertical axis without tilting toward the camera.
			forward = new Vector3(_cameraTransform.forward.x, this.transform.forward.y, _cameraTransform.forward.z);
		}

		transform.forward = forward;
	}

	private void OnBecameVisible()
	{
		_isVisible = true;
	}

	private void OnBecameInvisible()
	{
		_isVisible = false;
	}
}
