/*
 * Plays interface click sounds through public methods that take no arguments, so UI events can
 * call them. A static accessor finds the scene's instance. PlayClickAll plays a random clip from
 * its MySound, and the other methods play their set clip.
 */
using UnityEngine;
using Survival.Interface.Game;
using Survival.Interface;

public class ClickSound : MonoBehaviour
{
	static ClickSound _instance;

	public static ClickSound instance
	{
		get
		{
			// Found lazily with FindObjectOfType and then cached. The result is null if no
			// ClickSound exists in the scene.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<ClickSound>();
			}
			return _instance;
		}
	}

	//светлый
	public MySound click1;

	//абстрактный
	public MySound click2;

	//светящийся
	public MySound click3;

	//приглушенный
	public MySound click4;

	//маленький
	public MySound click5;

	//универсальный, случайный
	public MySound clickAll;

	public void PlayClick1()
	{
		click1.play();
	}

	public void PlayClick2()
	{
		click2.play();
	}

	public void PlayClick3()
	{
		click3.play();
	}

	public void PlayClick4()
	{
		click4.play();
	}

	public void PlayClick5()
	{
		click5.play();
	}

	public void PlayClickAll()
	{
		clickAll.playRandom();
	}
}
