/*
 * Flies forward at speed and disables itself after 10 seconds or on its first sphere-cast hit. A
 * hit reports an attack with power truncated to int and plays the explosion.
 */
using UnityEngine;

public class Fireboll : MonoBehaviour
{
	public float speed = 10f;

	private float timer = 10f;
	private RaycastHit hit;
	
	public float power;
	public ParticleSystem Explosion;

	private void OnEnable()
	{
		timer = 10;
	}

	private void Disable()
	{
		gameObject.SetActive (false);
	}

	private void Update()
	{
		timer -= Time.deltaTime;
		if (timer <= 0) {
			Disable ();
		}
		transform.Translate (transform.forward * Time.deltaTime * speed, Space.World);

		// Casts twice this frame's travel ahead, so fast movement does not skip past a collider.
		if (Physics.SphereCast (transform.position, 1, transform.forward, out hit, Time.deltaTime * speed * 2)) {
			Debug.Log ("popali: " + hit.transform.name);
			MyPlayer.instance.Attack (hit.transform, (int)power, string.Empty, string.Empty);
			Explosion.transform.position = transform.position + transform.forward * Time.deltaTime * speed;
			Explosion.Play ();
			Disable ();

		}
	}
}
