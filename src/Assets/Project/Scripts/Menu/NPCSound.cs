/*
 * Plays sounds for an NPC. Each one-shot trigger is skipped when its MySound is null and otherwise
 * plays a random variant. Footsteps come from a looping coroutine. SetMove starts it when movement
 * begins and stops it when movement ends, and only changes trigger anything. Inside the loop,
 * isFly mutes each step and isRun sets the interval.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Survival.Interface.Game;
using Survival.Interface;

public class NPCSound : MonoBehaviour
{
	public MySound attack;
	public MySound stand;
	public MySound death;
	public MySound wings;
	public MySound findTarget;
	public MySound getDamage;

	public float step_walk = 1f;
	public float step_run = 0.5f;

	public MySound step;

	public void Attack ()
	{
		if (attack != null)
		{
			attack.playRandom ();
		}
	}

	public void GetDamage ()
	{
		if (getDamage != null)
		{
			getDamage.playRandom ();
		}
	}

	public void Stand ()
	{
		if (stand != null)
		{
			stand.playRandom ();
		}
	}	

	public void Death ()
	{
		if (death != null)
		{
			death.playRandom ();
		}
	}

	public void Wings ()
	{
		if (wings != null)
		{
			wings.playRandom ();
		}
	}

	public void FindTarget ()
	{
		if (findTarget != null)
		{
			findTarget.playRandom ();
		}
	}

	private bool isMove;
	private bool isFly;
	private bool isRun;

	public void SetFly(bool isFly) => this.isFly = isFly;

	public void SetMove (bool isMove)
	{
		// Only a change of state acts, so repeated calls with true do not start several step
		// loops.
		if (this.isMove == isMove)
		{
			return;
		}
		this.isMove = isMove;

		// isMove is recorded before this check, so an NPC with no step sound still tracks movement
		// but never starts the loop.
		if (step == null)
			return;

		if (isMove)
		{
			StartCoroutine(MoveWait());
		}
		else
		{
			// MoveWait is the only coroutine this component starts, so stopping all of them ends
			// just the step loop.
			StopAllCoroutines ();
		}
	}

	public void SetRun (bool isRun) => this.isRun = isRun;

	public void SetRunMove(bool isMove, bool isRun)
	{
		// Movement is set before the run flag, so the first step plays right away. The run flag
		// affects only the wait after it.
		SetMove(isMove);
		SetRun(isRun);
	}

	IEnumerator MoveWait()
	{
		while(true)
		{
			// While flying, the loop keeps running but skips the sound, so steps resume on landing
			// without restarting the coroutine.
			if(!this.isFly)
				step.playRandom();
			
			// isRun is read on every pass. For example, with the defaults a running NPC steps
			// every 0.5 seconds and a walking one every 1 second.
			yield return new WaitForSeconds(this.isRun ? step_run : step_walk);
		}
		
	}
}
