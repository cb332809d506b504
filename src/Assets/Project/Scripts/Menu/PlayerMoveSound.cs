/*
 * Plays the player's movement sounds: jump and landing, footsteps, and swimming on and under
 * water. Each looping sound has its own coroutine, stored in its own field, so stopping one loop
 * leaves the others running. Each setter acts only when its flag changes. Each loop checks the
 * matching state on the ThirdPersonCharacter on every pass before playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Survival.Interface.Game;
using Survival.Interface;

public class PlayerMoveSound : MonoBehaviour
{
	static PlayerMoveSound _instance;

	public static PlayerMoveSound instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<PlayerMoveSound>();
			}
			return _instance;
		}
	}

	public ThirdPersonCharacter character;

	public Transform legLeft;
	public Transform legRight;

	public MySound sndJump;
	public MySound sndLand;
	public MySound sndInWater;
	public MySound sndOnWater;

	public void PlayIsGrounded(bool value)
	{
		// A true value means the player has just touched down and plays the landing sound. False
		// plays the jump sound. Neither restarts a sound that is still playing.
		if (value)
		{
			if(!sndLand.isPlaying)
				sndLand.play();
		}
		else
		{
			if (!sndJump.isPlaying)
				sndJump.play();
		}
	}

	public void PlayInWater ()
	{
		if (!sndInWater.isPlaying)
			sndInWater.playRandom();
	}

	public void PlayOnWater()
	{
		if (!sndOnWater.isPlaying)
			sndOnWater.playRandom();
	}


	private Coroutine _onWaterSwimming;
	private Coroutine _inWaterSwimming;

	/// <summary>
	/// Chooses the footstep interval: step_walk when true, step_run when false.
	/// </summary>
	public bool isWalk = true;

	public float step_walk = 1f;
	public float step_run = 0.5f;

	public bool isMove;
	public MySound sndStep;

	private bool _isSwim;
	private bool _isUnderwater;
	private float _onWaterDelay = 0.5f;
	private float _inWaterDelay = 1.35f;

	public	void SetIsMove(bool value)
	{
		if (isMove == value)
		{
			return;
		}
		isMove = value;

		if (sndStep == null)
			return;

		if (isMove)
		{
			// The coroutine is stored so that only this loop is stopped later, leaving the swim
			// loops running.
			_stepCoroutine = StartCoroutine(MoveWait());
		}
		else
		{
			if(_stepCoroutine != null)
				StopCoroutine(_stepCoroutine);
		}
	}

	public void SetOnWaterSwim(bool isSwim)
	{
		if(_isSwim == isSwim)
			return;

		_isSwim = isSwim;
		if (_isSwim)
		{
			// On-water swim strokes sound every 0.5 seconds, and only while character.onWater
			// holds.
			_onWaterSwimming = StartCoroutine(OnWaterSwimWait());
		}
		else
		{
			if(_onWaterSwimming != null)
				StopCoroutine(_onWaterSwimming);
			
			_isSwim = false;
		}
	}

	public void SetInWaterSwim(bool isSwim)
	{
		if(_isUnderwater == isSwim)
			return;

		_isUnderwater = isSwim;

		if (_isUnderwater)
		{
			// Underwater strokes sound every 1.35 seconds, and only while character.inWater holds.
			_inWaterSwimming = StartCoroutine(UnderwaterSwimWait());
		}
		else
		{
			if (_inWaterSwimming != null)
				StopCoroutine(_inWaterSwimming);
			_isUnderwater = false;
		}
	}

	public void SetIsWalk(bool value)
	{
		isWalk = value;
	}

	private Coroutine _stepCoroutine;

	IEnumerator MoveWait()
	{
		while (true)
		{
			// Steps are silent in the air, but the loop keeps its timing so walking resumes on
			// landing.
			if (character.isGrounded)
			{
				sndStep.playRandom();
			}

			yield return new WaitForSeconds(isWalk ? step_walk : step_run);
		}

	}

	IEnumerator OnWaterSwimWait()
	{
		while (true)
		{
			if (character.onWater)
			{
				sndOnWater.playRandom();
			}

			yield return new WaitForSeconds(_onWaterDelay);
		}
	}

	IEnumerator UnderwaterSwimWait()
	{
		while (true)
		{
			if (character.inWater)
			{
				sndInWater.playRandom();
			}

			yield return new WaitForSeconds(_inWaterDelay);
		}
	}
}
