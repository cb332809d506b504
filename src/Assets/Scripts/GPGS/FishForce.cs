/*
 * Moves a fish forever around a circle of radius 60 centred on where it starts, while its head and
 * tail swing back and forth. Start builds the path first, because it also moves the fish onto the
 * path's first point and DoAnimation needs the path. Each part is set to +angle and then tweened
 * to −angle with a yoyo loop, giving an endless sine-eased swing.
 */
using System.Linq;
using UnityEngine;
using DG.Tweening;

using Vector3 = UnityEngine.Vector3;


public class FishForce : MonoBehaviour
{
	public Transform Head;
	public Transform Tail;
	public float HeadAngle = 20;
	public float TailAngle = 40;

	private Vector3[] _path;
	private int nextPoint;
	private Vector3 nextWaypoint;

	private void Start()
	{
		InitPath();
		nextWaypoint = _path.First();

		Head.localRotation = Quaternion.Euler(Vector3.up * HeadAngle);
		Tail.localRotation = Quaternion.Euler(Vector3.up * TailAngle);

		DoAnimation();
	}

	private void DoAnimation()
	{
		Head.DOLocalRotate(Vector3.down * HeadAngle, 1.0f)
			.SetEase(Ease.InOutSine)
			.SetLoops(-1, LoopType.Yoyo)
			.Play();

		Tail.DOLocalRotate(Vector3.down * TailAngle, 1.0f)
			.SetEase(Ease.InOutSine)
			.SetLoops(-1, LoopType.Yoyo)
			.Play();

		transform.DOPath(_path, 40, PathType.CatmullRom, PathMode.Full3D)
			.SetEase(Ease.Linear)
			.SetLoops(-1, LoopType.Incremental)
			.SetLookAt(0.01f)
			.Play();
	}

	private void InitPath()
	{
		_path = new Vector3[5];

		for (int i = 0; i < _path.Length; i++)
		{
			// Angles step by 2π/4, so the five points sit at 0°, 90°, 180°, 270° and 360°; the
			// last repeats the first, closing the circle, so each incremental loop adds almost no
			// offset.
			_path[i] = new Vector3(transform.position.x + Mathf.Cos((i * 2 * Mathf.PI) / (_path.Length - 1)) * 60,
				transform.position.y,
				transform.position.z + Mathf.Sin((i * 2 * Mathf.PI) / (_path.Length - 1)) * 60);
		}

		transform.position = _path[0];
	}
}
